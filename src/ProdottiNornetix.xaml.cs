/*
 * Page whose navigation-start handler sends any URL ending in .pdf, in any letter case, to the
 * device's URI opener instead of loading it in place; other URLs proceed unchanged.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xam.Plugin.WebView.Abstractions;

namespace Nornetix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdottiNornetix : ContentPage
    {
        public ProdottiNornetix()
        {
            InitializeComponent();
        }

        private void Handle_OnNavigationStarted(object sender, DecisionHandlerDelegate e)
        {
            var urlCorrente = e.Uri;
            if (urlCorrente.ToLower().EndsWith(".pdf"))
            {
                Uri uri = new Uri(urlCorrente);
                Device.OpenUri(uri);
                // Cancelling keeps the web view from also navigating to the PDF itself after it
                // has been handed off.
                e.Cancel = true;
            }
        }
    }
}
