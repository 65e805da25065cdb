namespace Nornetix
{
    /// <summary>
    /// A province and its region.
    /// </summary>
    public class region
    {
        public string Region { get; set; }

        public string Province { get; set; }
    }
}
