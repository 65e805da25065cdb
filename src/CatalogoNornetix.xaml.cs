/*
 * Shows the Nornetix catalogue, reports a "catalogo_nornetix" event when built, and hands any link
 * ending in .pdf to the device instead of the web view.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nornetix.Views
{
    public partial class CatalogoNornetix : ContentPage
    {
        static IEventTracker eventTracker;

        public CatalogoNornetix()
        {
            InitializeComponent();
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("catalogo_nornetix");
        }

        private void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {
            string url = e.Uri;

            // The URL is lowercased first, so "Guide.PDF" also matches; cancelling keeps the web
            // view where it was.
            if (url.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(url);
                Device.OpenUri(uri);
                e.Cancel = true;
            }
        }
    }
}
