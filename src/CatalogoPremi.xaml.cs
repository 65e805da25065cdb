/*
 * Loads the prizes catalogue web page, reports a "catalogo_premi" event, and passes the stored
 * user's hash key in the query string. The user record is read again from application properties
 * into AppConfiguration.currentUser before the URL is built.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace Nornetix.Views
{
    public partial class CatalogoPremi : ContentPage
    {
        Xam.Plugin.WebView.Abstractions.FormsWebView WebView;
        static IEventTracker eventTracker;

        public CatalogoPremi()
        {
            InitializeComponent();
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("catalogo_premi");

            string hashKey = "";
            if (Application.Current.Properties.ContainsKey("userInfo"))
            {
                string json = Application.Current.Properties["userInfo"] as string;
                AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(json);
                if (AppConfiguration.currentUser.HashKey.Length > 0)
                {
                    hashKey = AppConfiguration.currentUser.HashKey;
                }
            }

            WebView = VistaWeb;
            Random rnd = new Random();
            int randNum = rnd.Next();
            // With no stored hash key the query starts with "&r=". The random number makes each
            // load request a different URL.
            WebView.Source = AppConfiguration.baseSiteUrl + "app-catalogo-premi.aspx?" + hashKey + "&r=" + randNum;
        }
    }
}
