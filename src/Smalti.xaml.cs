/*
 * Builds the "smalti" page and sends that analytics event when it is created. PDF links clicked in
 * its web view are passed to the device opener and cancelled in the page.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;

namespace Nornetix.Views
{
    public partial class Smalti : ContentPage
    {
        static IEventTracker eventTracker; // Analitycs manager

        public Smalti()
        {

            InitializeComponent();

            // The tracker comes from the DependencyService, so a platform implementation must be
            // registered.
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("smalti");

        }

        void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {

            string stringurlfile = e.Uri;

            if (stringurlfile.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(stringurlfile);
                Device.OpenUri(uri);
                // The in-page load is cancelled only after the URI has been handed off.
                e.Cancel = true;
            }

        }
    }
}
