using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using Xam.Plugin.WebView.Abstractions;
using System;

using Nornetix;
using Newtonsoft.Json;

namespace Nornetix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class CancellaIscrizione : ContentPage
    {
        FormsWebView WebView;
        static IEventTracker eventTracker;
        public CancellaIscrizione()
        {
            InitializeComponent();

            //Recupera la chiave dell'utente memorizzato
            string hashkey = "";
            // Without a stored user, no key is added to the URL.
            if (Application.Current.Properties.ContainsKey("userInfo"))
            {
                string txt = Application.Current.Properties["userInfo"] as string;
                AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(txt);
                // Only a non-empty stored key is used.
                if ( AppConfiguration.currentUser.HashKey.Length > 0)
                {
                    hashkey = AppConfiguration.currentUser.HashKey;
                }
                
            }

            //registra l'aggancio che riceve l'esito dalla pagina web
            FormsWebView.AddGlobalCallback("cHandler", (str) => manageChoice( str));
            this.WebView = VistaWeb;
            // The key is appended raw as the whole query string, e.g. "/cancella.aspx?abc123".
            VistaWeb.Source = AppConfiguration.baseSiteUrl + "/cancella.aspx?" + hashkey;
        }
        //Intercetta clic su link pdf
        private void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {
            string url = e.Uri;
            if (url.ToLower().EndsWith(".pdf"))
            {
                //apri in altra pagina
                Uri uri = new Uri(url);
                Device.OpenUri(uri);
                e.Cancel = true;
            }
            // Links to pdf1.aspx are opened externally like PDF files, even without a .pdf
            // extension.
            if (url.ToLower().Contains("pdf1.aspx"))
            {
                //apri in altra pagina
                Uri uri = new Uri(url);
                Device.OpenUri(uri);
                e.Cancel = true;
            }
        }
        
        //Esito restituito dalla pagina web
        private async void manageChoice(string testo)
        {
            // Every answer but "INESISTENTE", which replaces the whole main page with the logged-out
            // start page, opens the photo page.
            switch (testo)
            {
                case "INESISTENTE":
                    //rimuove dalla memoria il login utente e torna alla pagina iniziale
                    Application.Current.Properties.Remove("userInfo");
                    // The removal is saved before the page changes, so the logout persists after a
                    // restart.
                    await Application.Current.SavePropertiesAsync();
                    Application.Current.MainPage = new MainPageNonLogged();
                    break;
                default:
                    //apri la procedura di visualizzazione modifica foto
                    App.MasterDetail.Detail = new NavigationPage( new Views.getphoto( testo));
                    break;

            }

        }
    }
}
