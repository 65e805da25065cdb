namespace Nornetix.Views
{
    /// <summary>
    /// The privacy notice, shown as PrivacyPolicyPage shows the cookie notice.
    /// </summary>
    public class InformativaPage : PrivacyPolicyPage
    {
        public InformativaPage()
        {
            VistaWeb.Source = AppConfiguration.baseSiteUrl + "app-informativa-privacy.aspx";
        }
    }
}
