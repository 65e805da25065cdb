/*
 * Builds a page whose download button opens a fixed PDF address through the platform launcher,
 * outside the app.
 */
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Nornetix.Views
{
    public partial class PrevManuale : ContentPage
    {
        FormsWebView WebView;
        static IEventTracker eventTracker; // Analitycs manager

        public PrevManuale(string address)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler is async void, so the button's event source does not wait for the launcher
        /// to finish.
        /// </summary>
        private async void ScaricaPDFManuale(object sender, System.EventArgs args)
        {
            // Intercetta il click del bottone "Scarica il manuale"
            var uri = new System.Uri("https://portale.example/riservata/preventivi/manuale.pdf");
            await Launcher.OpenAsync(uri);
        }
    }
}
