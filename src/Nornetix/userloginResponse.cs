namespace Nornetix
{
    /// <summary>
    /// Answer of Login, ScanCode, Device and Saveimg: StatusCode "0" is success, else
    /// StatusDescription says why.
    /// </summary>
    public class userloginResponse
    {
        public string StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public userInfo Response { get; set; }
    }
}
