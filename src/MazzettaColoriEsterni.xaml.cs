/*
 * Logs an event, reloads the stored user and opens the app-mazzetta-colori-esterni page in the web
 * view, with the user's hash key in the query, or nothing when none is stored, followed by a
 * random r value.
 */
using System;
using Xamarin.Forms;
using Xam.Plugin.WebView.Abstractions;
using Newtonsoft.Json;

namespace Nornetix.Views
{
    public partial class MazzettaColoriEsterni : ContentPage
    {
        static IEventTracker eventTracker;
        FormsWebView WebView;

        public MazzettaColoriEsterni()
        {
            InitializeComponent();
            // eventTracker is static, so each new page replaces the one instance shared by the
            // whole class.
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("mazzetta_coloriesterni");

            string s = "";

            if (Application.Current.Properties.ContainsKey("userInfo"))
            {
                string uii = Application.Current.Properties["userInfo"] as string;
                
                AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(uii);

                // Only a non-empty key goes into the query; otherwise s stays empty.
                if (AppConfiguration.currentUser.HashKey.Length > 0)
                {
                    s = AppConfiguration.currentUser.HashKey;
                }
            }

            WebView = VistaWebMazzettaEsterni;
            var generator = new Random();
            int num = generator.Next();
            WebView.Source = AppConfiguration.baseSiteUrl + "app-mazzetta-colori-esterni.aspx?" + s + "&r=" + num.ToString();
        }
    }
}
