/*
 * Logs an analytics event, reloads the stored signed-in user and opens the site's contacts page in
 * the page's web view, passing that user's hash key and a random number in the query string.
 */
using System;
using RestSharp;
using Xamarin.Forms;
using Xam.Plugin.WebView.Abstractions;
using Newtonsoft.Json;


namespace Nornetix.Views
{
    public partial class InContattoConNornetix : ContentPage
    {
        FormsWebView WebView;
        static IEventTracker eventTracker;

        public InContattoConNornetix()
        {
            InitializeComponent();

            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("in_contatto");

            string s = "";

            if (Application.Current.Properties.ContainsKey("userInfo"))
            {
                string uii = Application.Current.Properties["userInfo"] as string;

                // Also sets the shared AppConfiguration.currentUser, not just a local value.
                AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(uii);

                if (AppConfiguration.currentUser.HashKey.Length > 0)
                {
                    s = AppConfiguration.currentUser.HashKey;
                }
            }

            WebView = VistaWeb;
            var generator = new Random();
            int num = generator.Next();
            // Without a stored key the query becomes ?&r=12345; the random r gives each load a
            // distinct URL.
            WebView.Source = AppConfiguration.baseSiteUrl + "/riservata/app-contatti.aspx?" + s + "&r=" + num.ToString();
        }
    }
}
