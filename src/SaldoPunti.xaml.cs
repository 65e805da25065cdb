/*
 * Page that sends the "saldo_punti" event and reads the stored user info. It then points its web
 * view at the account statement page, adding the user's hash key and a random value to the URL.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xam.Plugin.WebView.Abstractions;
using Newtonsoft.Json;

namespace Nornetix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaldoPunti : ContentPage
    {
        FormsWebView WebView;
        static IEventTracker eventTracker;
        public SaldoPunti()
        {
            InitializeComponent();

            // The field is static, so each new page replaces the tracker shared by every instance.
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("saldo_punti");

            string hashKey = "";
            if (Application.Current.Properties.ContainsKey("userInfo"))
			{
               string jsonUserInfo = Application.Current.Properties["userInfo"] as string;
               // Each construction overwrites the shared AppConfiguration.currentUser with the
               // stored copy.
               AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(jsonUserInfo);
               if (AppConfiguration.currentUser.HashKey.Length > 0) {
                  hashKey = AppConfiguration.currentUser.HashKey;
               }
			}

            WebView = VistaWeb;
         Random random = new System.Random();

         var randomVal = random.Next();
         // The hash key goes straight after "?", so with no key the query starts "?&r=". The
         // random number, such as r=1804289383, gives each load a different URL so a cached page
         // is not reused.
         WebView.Source =  AppConfiguration.baseSiteUrl + "app-estratto-conto.aspx?" + hashKey + "&r=" + randomVal;
        }
	}
}
