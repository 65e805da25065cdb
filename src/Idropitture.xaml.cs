/*
 * Builds the "idropitture" page and logs that analytics event when created. PDF links met during
 * web-view navigation open outside the app, and the in-page load is stopped.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;

namespace Nornetix.Views
{
    public partial class Idropitture : ContentPage
    {
        static IEventTracker eventTracker; // Analitycs manager

        public Idropitture()
        {

            InitializeComponent();

            eventTracker = DependencyService.Get<IEventTracker>();
            // The static tracker is shared by every instance and is reassigned each time a page is
            // constructed.
            eventTracker.SendEvent("idropitture");

        }

        void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {

            string stringurlfile = e.Uri;

            if (stringurlfile.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(stringurlfile);
                Device.OpenUri(uri);
                // Cancelling after OpenUri keeps the web view from also loading the PDF.
                e.Cancel = true;
            }

        }
    }
}
