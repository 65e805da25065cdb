/*
 * Shows the privacy policy without a navigation bar and closes it by popping the modal stack.
 * Links to PDF files are sent to the system instead of loading inside the web view.
 */
using System;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nornetix.Views
{
    public partial class PrivacyPolicyPage : ContentPage
    {
        public PrivacyPolicyPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void VideoBackClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        private void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {
            var url = e.Uri;

            // Case-insensitive suffix test: "Doc.PDF" matches, but "doc.pdf?x=1" does not.
            if(url.ToLower().EndsWith(".pdf"))
            {
                var uri = new Uri(url);

                //apre il file nel browser
                Device.OpenUri(uri);

                // Stops the web view from also loading the PDF itself.
                e.Cancel = true;
            }
        }
    }
}
