namespace Nornetix
{
    /// <summary>
    /// A customer as the API sends and receives it; HashKey is the key the API gives a registered
    /// customer.
    /// </summary>
    public class userInfo
    {
        public string HashKey { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string EMail { get; set; }

        public string Password { get; set; }

        public string Address { get; set; }

        public string ZipCode { get; set; }

        public string City { get; set; }

        public string Province { get; set; }

        public string Tipology { get; set; }

        public string Reseller { get; set; }

        public string PrivacyA { get; set; }

        public string PrivacyB { get; set; }

        public string PrivacyC { get; set; }
    }
}
