/*
 * Picks the app's first page at startup from a "userInfo" JSON entry saved in the application
 * properties. A stored user whose hash key is non-empty gets the logged-in page, and every other
 * case gets the non-logged page.
 */
using Nornetix.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using ZXing;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace Nornetix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Holds the root page as a MasterDetailPage in a static property, so code outside this
        /// class can reach it; the cast throws if the chosen page is not a MasterDetailPage.
        /// </summary>
        public static MasterDetailPage MasterDetail { get; set; }

        public App()
        {
            InitializeComponent();


            if (Application.Current.Properties.ContainsKey("userInfo"))
            {

                var PropertyValue = Application.Current.Properties["userInfo"] as string;
                AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(PropertyValue);
                // A saved user with an empty hash key is treated as logged out.
                if (AppConfiguration.currentUser.HashKey.Length> 0)
                {
                    MainPage = new Views.MainPage();
                    MasterDetail = (MasterDetailPage)MainPage;
                }
                else
                {
                    MainPage = new Views.MainPageNonLogged();
                    MasterDetail = (MasterDetailPage)MainPage;
                }
                    
            }
            else
            {
                MainPage = new Views.MainPageNonLogged();
                MasterDetail = (MasterDetailPage)MainPage;
            }
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
