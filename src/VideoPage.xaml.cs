/*
 * Modal page with its navigation bar hidden. A back button closes the modal, and PDF links it
 * encounters open outside the app.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nornetix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VideoPage : ContentPage
	{
		public VideoPage ()
		{
			InitializeComponent ();
         // The bar is hidden, so the page's own back button is the way to close it.
         NavigationPage.SetHasNavigationBar(this, false);
		}

		async void VideoBackClicked(object sender, EventArgs args)
		{
			await Navigation.PopModalAsync(); // so video half page disappears.
		}

		/// <summary>
		/// Links ending in .pdf, compared in lower case, open through the device, and the in-page
		/// load is cancelled.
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
