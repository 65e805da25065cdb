/*
 * Navigation page that wraps a root page and sets a red bar with white text, using a different
 * shade of red on Android.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nornetix.Renderer {
	public class CustNavBar : NavigationPage {
      public CustNavBar(Page root):base(root) {
			if (Device.RuntimePlatform == Device.Android)
				BarBackgroundColor = Color.FromHex("d22e26");
			else
				BarBackgroundColor = Color.FromHex("e30613");
         BarTextColor = Color.White;
		}
	}
}
