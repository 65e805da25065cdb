/*
 * Page that shows the social wall in a web view, using the stored user's hash key. It registers
 * global callbacks that page script can call by name, one of which opens the system share sheet.
 * It sends PDF links to the device instead of loading them in the web view.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xam.Plugin.WebView.Abstractions;
using Newtonsoft.Json;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace Nornetix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SocialWall : ContentPage
	{
		FormsWebView WebView;
		public SocialWall()
		{
			InitializeComponent();

			string hashKey = "";
			if (Application.Current.Properties.ContainsKey("userInfo"))
			{
				string jsonUserInfo = Application.Current.Properties["userInfo"] as string;
				AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(jsonUserInfo);
				if (AppConfiguration.currentUser.HashKey.Length > 0)
				{
					hashKey = AppConfiguration.currentUser.HashKey;
				}
			}
			// AddGlobalCallback is static on FormsWebView, so these handlers are registered by
			// name for web views in general, not only this page's.
			FormsWebView.AddGlobalCallback("cHandler", (manageChoice));
			FormsWebView.AddGlobalCallback("cHandlerShare", (str) => ShareUri(str));
			WebView = VistaWeb;
			Random random = new System.Random();

			var randomVal = random.Next();
			// The path begins with "/", and v=2 comes before the hash key. With an empty key the
			// query reads "v=2&&r=…".
			WebView.Source = AppConfiguration.baseSiteUrl + "/riservata/social/app-social-wall.aspx?v=2&" + hashKey + "&r=" + randomVal;
		}

		private async void manageChoice(string testo)
		{
			switch (testo)
			{
				case "CUMULA":
					break;
			}
		}

		/// <summary>
		/// The ending is checked in lower case, so both ".PDF" and ".pdf" links open outside the
		/// app. Cancelling stops the web view from loading them itself.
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

		/// <summary>
		/// Shows the platform share sheet with the given text and the title "Condividi".
		/// </summary>
		async Task ShareUri(string uri)
		{
			await Share.RequestAsync(new ShareTextRequest
			{
				Text = uri,
				Title = "Condividi"
			});

		}
	}
}
