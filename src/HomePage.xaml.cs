/*
 * Hosts the home web page and turns the choices it sends back into navigation. The constructor
 * restores the saved user into AppConfiguration.currentUser, registers cHandler as a global web
 * view callback, then loads app-home.aspx with the hash key and a random number. The page's calls
 * reach manageChoice through cHandler, which swaps the master-detail content or logs the user out.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace Nornetix.Views
{
    public partial class HomePage : ContentPage
    {
        Xam.Plugin.WebView.Abstractions.FormsWebView WebView;

        public HomePage()
        {
            InitializeComponent();

            string hashKey = "";
            if (Application.Current.Properties.ContainsKey("userInfo"))
            {
                string jsonUserInfo = Application.Current.Properties["userInfo"] as string;
                AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(jsonUserInfo);
                if (AppConfiguration.currentUser.HashKey.Length > 0)
                {
                    hashKey = AppConfiguration.currentUser.HashKey;
                }
            }

            WebView = VistaWeb;
            // The page reports the customer's choice through "cHandler".
            Xam.Plugin.WebView.Abstractions.FormsWebView.AddGlobalCallback("cHandler", cHandler);
            Random random = new Random();
            var randomVal = random.Next();
            WebView.Source = AppConfiguration.baseSiteUrl + "app-home.aspx?" + hashKey + "&r=" + randomVal;
        }

        /// <summary>
        /// As on the catalogue page, .pdf links in any letter case open outside the app, and the
        /// navigation inside the view is cancelled.
        /// </summary>
        private void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {
            string url = e.Uri;

            if (url.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(url);
                Device.OpenUri(uri);
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Each recognised keyword builds a new page inside a new NavigationPage and sets it as the
        /// detail. Text it does not recognise is ignored.
        /// </summary>
        private async void manageChoice(string testo)
        {
            switch (testo)
            {
                case "CUMULA":
                    App.MasterDetail.Detail = new NavigationPage(new CaricaPunti());
                    break;
                case "PREMI":
                    App.MasterDetail.Detail = new NavigationPage(new CatalogoPremi());
                    break;
                case "ESTRATTO":
                    App.MasterDetail.Detail = new NavigationPage(new SaldoPunti());
                    break;
                case "MESSAGGI":
                    App.MasterDetail.Detail = new NavigationPage(new InContattoConNornetix());
                    break;
                // This is logout. The saved user is removed and the properties are saved before
                // the logged-out start page replaces the whole main page, so the removal lasts
                // after a restart.
                case "INESISTENTE":
                    Application.Current.Properties.Remove("userInfo");
                    await Application.Current.SavePropertiesAsync();
                    Application.Current.MainPage = new MainPageNonLogged();
                    break;
                default:
                    break;
            }
        }
        void cHandler(string str) => manageChoice(str);
    }
}
