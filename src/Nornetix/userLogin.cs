namespace Nornetix
{
    /// <summary>
    /// E-mail and password sent to Login and NewPassword; Saveimg reuses it for a quote's code and
    /// photo.
    /// </summary>
    public class userLogin
    {
        public string EMail { get; set; }

        public string Password { get; set; }
    }
}
