namespace Nornetix
{
    /// <summary>
    /// Answer of NewPassword.
    /// </summary>
    public class getNewPasswordResponse
    {
        public string StatusCode { get; set; }

        public string StatusDescription { get; set; }
    }
}
