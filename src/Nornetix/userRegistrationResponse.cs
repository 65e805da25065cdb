namespace Nornetix
{
    /// <summary>
    /// Answer of AddCustomer.
    /// </summary>
    public class userRegistrationResponse
    {
        public string StatusCode { get; set; }

        public string StatusDescription { get; set; }
    }
}
