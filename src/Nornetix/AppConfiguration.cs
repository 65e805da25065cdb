namespace Nornetix
{
    /// <summary>
    /// Addresses of the REST API and of the web portal, and the customer last read from storage.
    /// Pages append "app-...aspx" to baseSiteUrl, so it ends with "/".
    /// </summary>
    public static class AppConfiguration
    {
        public static string baseUrl = "https://portale.example/api/";

        public static string baseSiteUrl = "https://portale.example/";

        public static userInfo currentUser;
    }
}
