/*
 * Builds the "vernici_legno" page and records that analytics event on construction. Its navigation
 * handler sends addresses ending in .pdf to the device's external opener and stops the web view
 * from loading them.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;

namespace Nornetix.Views
{
    public partial class VerniciLegno : ContentPage
    {
        static IEventTracker eventTracker; // Analitycs manager

        public VerniciLegno()
        {

            InitializeComponent();

            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("vernici_legno");

        }

        void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {

            string stringurlfile = e.Uri;

            // Matching uses only the address suffix, so other link types navigate normally inside
            // the page.
            if (stringurlfile.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(stringurlfile);
                Device.OpenUri(uri);
                e.Cancel = true;
            }

        }
    }
}
