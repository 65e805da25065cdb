/*
 * Builds the "coloranti" page and sends that analytics event on construction. Its web-view
 * navigation handler sends any link ending in .pdf to the device's external opener and cancels the
 * in-page load.
 */
using Xam.Plugin.WebView.Abstractions;
using System.Net.Http;
using System;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Nornetix.Views
{
    public partial class Coloranti : ContentPage
    {
        static IEventTracker eventTracker; // Analitycs manager


        public Coloranti()
        {

            InitializeComponent();

            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("coloranti");

        }

        void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {
            string stringurlfile = e.Uri;

            // Lower-casing lets ".PDF" match too, but a link like "a.pdf?x=1" does not end in
            // .pdf, so it still loads inside the page.
            if (stringurlfile.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(stringurlfile);
                Device.OpenUri(uri);
                e.Cancel = true;
            }

        }
    }
}
