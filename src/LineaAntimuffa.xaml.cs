/*
 * Builds the "lineaantimuffa" page and reports that analytics event on construction. Its
 * navigation handler opens links ending in .pdf through the device and cancels them in the web
 * view.
 */
using Xamarin.Forms;
using System;

namespace Nornetix.Views
{
    public partial class LineaAntimuffa : ContentPage
    {
        static IEventTracker eventTracker; // Analitycs manager

        void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {

            string stringurlfile = e.Uri;

            // The check is case-insensitive and looks only at the end of the full address string.
            if (stringurlfile.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(stringurlfile);
                Device.OpenUri(uri);
                e.Cancel = true;
            }

        }

        public LineaAntimuffa()
        {

            InitializeComponent();

            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("lineaantimuffa");


        }
    }
}
