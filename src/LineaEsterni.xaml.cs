/*
 * Builds the "linea_esterni" page, sends that analytics event when it is built, and routes
 * web-view navigation to PDF links to the device's own opener.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;

namespace Nornetix.Views
{
    public partial class LineaEsterni : ContentPage
    {
        static IEventTracker eventTracker; // Analitycs manager

        public LineaEsterni()
        {

            // InitializeComponent loads the page layout before the tracker call runs.
            InitializeComponent();

            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("linea_esterni");

        }

        void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {

            string stringurlfile = e.Uri;

            // For example, ".../scheda.PDF" matches after ToLower, but ".../scheda.pdf#p2" does
            // not.
            if (stringurlfile.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(stringurlfile);
                Device.OpenUri(uri);
                e.Cancel = true;
            }

        }
    }
}
