/*
 * Follows the same steps as the contacts page, but for the app-mazzetta-colori page: log an event,
 * reload the stored user into AppConfiguration.currentUser, then load the page in the web view
 * with the user's hash key and a random r value.
 */
using System;
using Xamarin.Forms;
using Xam.Plugin.WebView.Abstractions;
using Newtonsoft.Json;

namespace Nornetix.Views
{
    public partial class MazzettaColori : ContentPage
    {
        static IEventTracker eventTracker;
        FormsWebView WebView;

        public MazzettaColori()
        {
            InitializeComponent();
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("mazzetta_colori");

            string s = "";

            if (Application.Current.Properties.ContainsKey("userInfo"))
            {
                string uii = Application.Current.Properties["userInfo"] as string;
                
                AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(uii);

                if (AppConfiguration.currentUser.HashKey.Length > 0)
                {
                    s = AppConfiguration.currentUser.HashKey;
                }
            }

            WebView = VistaWebMazzetta;
            var generator = new Random();
            int num = generator.Next();
            // The random r makes every load a distinct URL; with no hash key the query reads like
            // ?&r=987.
            WebView.Source = AppConfiguration.baseSiteUrl + "app-mazzetta-colori.aspx?" + s + "&r=" + num.ToString();
        }
    }
}
