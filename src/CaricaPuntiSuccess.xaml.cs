/*
 * Shows a modal page confirming loaded points: it sends a tracking event, builds the earned-points
 * message, sizes and animates the image to the screen, and pops itself from either button.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace Nornetix.Views
{
	public partial class CaricaPuntiSuccess : ContentPage
	{
		private static IEventTracker eventTracker;
		public CaricaPuntiSuccess(string punti)
		{
			InitializeComponent();

			eventTracker = DependencyService.Get<IEventTracker>();

			eventTracker.SendEvent("punti_caricati");

			String punteggio = punti + " punti";
			// Singular wording applies only when the string is exactly "1".
			if (punti == "1")
			{
				punteggio = punti + " punto";
			}
			var formattedString = new FormattedString();
		 
			formattedString.Spans.Add(new Span { Text = "Hai guadagnato " });
			formattedString.Spans.Add(new Span { Text =  punteggio});
		 
			labelFormatted.FormattedText = formattedString;

			var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
			// Scales 140 of 1334 pixels to this screen, then converts to units; for example 2668
			// pixels at density 2 gives 280, then 280.
			var realHeight = (mainDisplayInfo.Height * 140) / 1334;
			var height = realHeight * 2 / mainDisplayInfo.Density;
			image.HeightRequest = height;

			image.Scale = 0.55;
			// Relative scaling adds 0.45 to 0.55, growing to full size over two seconds.
			image.RelScaleTo(0.45, 2000, Easing.CubicOut);
		}

		async void BackClicked(object sender, EventArgs args)
		{
			await Navigation.PopModalAsync();
		}


		async void AltroProdottoClicked(System.Object sender, System.EventArgs e)
		{
			await Navigation.PopModalAsync();
		}

	}
}
