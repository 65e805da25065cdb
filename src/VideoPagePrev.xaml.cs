/*
 * Modal page without a navigation bar that can close itself and open a fixed manual PDF with the
 * system launcher. It also redirects any PDF navigation to the device.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Nornetix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VideoPagePrev : ContentPage
	{
		static IEventTracker eventTracker;

		public VideoPagePrev()
		{
			InitializeComponent();
         NavigationPage.SetHasNavigationBar(this, false);
		}

		async void VideoBackClicked(object sender, EventArgs args)
		{
			await Navigation.PopModalAsync(); // so video half page disappears.
		}

		/// <summary>
		/// Opens the fixed manual address with the platform launcher, leaving the app to whichever
		/// handler the device picks.
		/// </summary>
		async void ScaricaPDF(object sender, EventArgs args)
		{
         var uri = new Uri("https://portale.example/riservata/preventivi/manuale.pdf");
			await Launcher.OpenAsync(uri);
		}

		/// <summary>
		/// A navigation ending in .pdf, in any case, goes to the device and is cancelled in the
		/// page.
		/// </summary>
		void Handle_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
		{
			string lastURL = e.Uri;
			if (lastURL.ToLower().EndsWith(".pdf"))
			{
				Uri url = new Uri(lastURL);
				Device.OpenUri(url);
				e.Cancel = true;
			}
		}
    }
}
