/*
 * Shows the rules page without a navigation bar and closes it with a back button. Links ending in
 * ".pdf" go to the device's external handler instead of the web view.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Nornetix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegolamentoPage : ContentPage
    {
        public RegolamentoPage()
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        async void VideoBackClicked(object sender, EventArgs args)
        {
            // Pops the top modal page, so this page is expected to have been pushed modally.
            await Navigation.PopModalAsync();
        }
        //Intercetta clic su link pdf
        private void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {
            string url = e.Uri;
            // Lower-casing makes "X.PDF" match, but a URL with a query after ".pdf" does not.
            if (url.ToLower().EndsWith(".pdf"))
            {
                //apri in altra pagina
                Uri uri = new Uri(url);
                Device.OpenUri(uri);
                // Cancelling keeps the web view on its current page.
                e.Cancel = true;
            }
        }
    }
}
