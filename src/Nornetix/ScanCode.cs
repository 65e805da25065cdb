namespace Nornetix
{
    /// <summary>
    /// Product codes sent to the API for the customer's key.
    /// </summary>
    public class ScanCode
    {
        public string BarCode { get; set; }

        public string QrCode { get; set; }

        public string HashKey { get; set; }
    }
}
