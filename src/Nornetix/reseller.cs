namespace Nornetix
{
    /// <summary>
    /// A reseller and its province.
    /// </summary>
    public class reseller
    {
        public string ResName { get; set; }

        public string ResProvince { get; set; }
    }
}
