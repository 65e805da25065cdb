/*
 * Builds the "prodotti_ausiliari" page and logs that analytics event on construction. During
 * web-view navigation, any address ending in .pdf goes to the device's external handler instead of
 * the page.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;

namespace Nornetix.Views
{
    public partial class ProdottiAusiliari : ContentPage
    {
        static IEventTracker eventTracker; // Analitycs manager

        public ProdottiAusiliari()
        {

            InitializeComponent();

            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("prodotti_ausiliari");

        }

        /// <summary>
        /// The decision handler receives each navigation, and setting Cancel blocks only the PDF
        /// ones.
        /// </summary>
        void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {

            string stringurlfile = e.Uri;

            if (stringurlfile.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(stringurlfile);
                Device.OpenUri(uri);
                e.Cancel = true;
            }

        }
    }
}
