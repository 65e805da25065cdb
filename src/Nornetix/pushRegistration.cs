namespace Nornetix
{
    /// <summary>
    /// A device sent to the API for the customer's key.
    /// </summary>
    public class pushRegistration
    {
        public string HashKey { get; set; }

        public string Token { get; set; }

        public string OS { get; set; }
    }
}
