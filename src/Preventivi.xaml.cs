/*
 * Shows the site's quotes section in a web view and lets that site's JavaScript call back into the
 * app. The constructor reloads the stored user, registers four named callbacks and loads either
 * the default quotes list, keyed by the user's hash key, or an address given by the caller. The
 * callbacks push a VideoPagePrev page, open a quote's PDF and reload this page on that quote's
 * sheet, route choice messages to photo pages or a logout, and share text through the system share
 * sheet. Navigation to PDF links is sent out of the web view.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xam.Plugin.WebView.Abstractions;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Nornetix.Views
{
    public partial class Preventivi : ContentPage
    {
        FormsWebView WebView;
        static IEventTracker eventTracker;



        public Preventivi(string address)
        {
            InitializeComponent();
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("preventivi");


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

            // AddGlobalCallback is called on the FormsWebView type rather than on VistaWeb, so
            // these names are registered again every time a Preventivi page is built.
            FormsWebView.AddGlobalCallback("loadmanuale", str => loadmanuale(str));
            FormsWebView.AddGlobalCallback("loadPDF", str => loadPdf(str));
            FormsWebView.AddGlobalCallback("cHandler", str => manageChoice(str));
            FormsWebView.AddGlobalCallback("cHandlerShare", str => ShareUri(str));

            WebView = VistaWeb;
            var generator = new Random();
            int num = generator.Next();
            // A null or empty address selects the default list; any other address is loaded
            // exactly as given, without the hash key or the random r.
            if (address == null || address == "")
            {
                WebView.Source = AppConfiguration.baseSiteUrl + "/riservata/preventivi/app-preventivi.aspx?" + s + "&r=" + num.ToString();

            }
            else
            {
                WebView.Source = address;
            }

        }

        private async void loadmanuale(string testo)
        {
            await Navigation.PushModalAsync(new NavigationPage(new VideoPagePrev()));
        }

        private async void loadPdf(string testo)
        {
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("stampa_preventivo");


            var uri = new Uri($"https://portale.example/riservata/preventivi/pdf1.aspx?{testo}");
            // The PDF opens through the system's URI handler; the detail pane is then replaced by
            // a new Preventivi on the sheet address, so testo id=7 loads
            // app-scheda-preventivo.aspx?id=7.
            Device.OpenUri(uri);
            string newpath = AppConfiguration.baseSiteUrl + "/riservata/preventivi/app-scheda-preventivo.aspx?" + testo;
            App.MasterDetail.Detail = new NavigationPage(new Preventivi(newpath));
        }

        /// <summary>
        /// Handles the page's choice messages; any other value is a quote's code, for which the
        /// photo page is shown.
        /// </summary>
        private async void manageChoice(string testo)
        {

            switch (testo)
            {

                case "GETPHOTO":
                    {

                        App.MasterDetail.Detail = new NavigationPage(new getphoto(testo));
                        break;
                    }
                case "GETIMAGE":
                    {
                        DependencyService.Get<IGetImage>().GetImage("");
                        break;
                    }
                case "INESISTENTE":
                    {
                        // The stored user is removed and saved before switching to
                        // MainPageNonLogged, so the logout persists across app restarts.
                        Application.Current.Properties.Remove("userInfo");
                        await Application.Current.SavePropertiesAsync();
                        Application.Current.MainPage = new MainPageNonLogged();
                        break;
                    }
                default:
                    App.MasterDetail.Detail = new NavigationPage(new getphoto(testo));
                    break;
            }


        }

        private void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {
            string url = e.Uri;
            // Both checks lower-case the URL; a match hands it to Device.OpenUri and cancels the
            // web view's own navigation, while other URLs load normally.
            if (url.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(url);
                Device.OpenUri(uri);
                e.Cancel = true;
            }
            if (url.ToLower().Contains("pdf1.aspx"))
            {
                var uri = new Uri(url);
                Device.OpenUri(uri);
                e.Cancel = true;
            }

        }

        /// <summary>
        /// The callback lambda does not await the returned Task.
        /// </summary>
        async System.Threading.Tasks.Task ShareUri(string uri)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = uri,
                Title = "Condividi"
            });

        }
    }
}
