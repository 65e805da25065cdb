/*
 * Runs the login screen. The constructor makes a tap on the forgot-password label open a modal
 * recovery page and sizes the logo from the screen height. The login button posts the typed email
 * and password as JSON to the server's Login resource. A null response body or a status code other
 * than "0" ends in an alert. Otherwise the response payload is saved under "userInfo" and the
 * app's main page is replaced. The other buttons open the registration and video pages modally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using Newtonsoft.Json;
using RestSharp;

namespace Nornetix.Views
{
    public partial class LoginPage : ContentPage
    {
        static IEventTracker eventTracker;

        MainPage RootPage { get => Application.Current.MainPage as MainPage; }

        public LoginPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Login");
            TapGestureRecognizer rgr=new TapGestureRecognizer();
            rgr.Tapped += (s, e) =>
            {
                this.Navigation.PushModalAsync(new NavigationPage(new RecuperaPassword()));
            };
            forgetPasswordLabel.GestureRecognizers.Add(rgr);
            //calcolo rapporto compress e altezza i per dein logo
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Example: a display 2668 pixels high at density 3 gives 200, then 400 / 3 ≈ 133.3, so
            // the logo requests about 113.3.
            double HeightShow = (mainDisplayInfo.Height * 100 / 1334);
            HeightShow = (HeightShow * 2) / mainDisplayInfo.Density;
            logoNornetix.HeightRequest = HeightShow - 20;
        }

        /// <summary>
        /// Manage login with the server
        /// </summary>
        async void LoginButtonClicked(object sender, EventArgs e)
        {
            userLogin regData = new userLogin();
            regData.EMail = uiUserEmail.Text;
            regData.Password = uiUserPassword.Text;

            var client = new RestClient();
            client.BaseUrl = new Uri(AppConfiguration.baseUrl);
            var Request = new RestRequest();
            Request.Resource = "Login";
            Request.AddParameter("application/json", JsonConvert.SerializeObject(regData), ParameterType.RequestBody);
            Request.Method = Method.POST;

            IRestResponse<userloginResponse> resp = await client.ExecuteAsync<userloginResponse>(Request);
            // A null Data means no typed body was obtained, so the transport error message is
            // shown instead of the server's description.
            if (resp.Data == null)
            {
                await DisplayAlert("Errore", resp.ErrorMessage, "OK");
                return;
            }
            // Only the status "0" counts as success; any other value shows the server's
            // description and leaves the user on this page.
            if (resp.Data.StatusCode != "0")
            {
                await DisplayAlert("Errore", resp.Data.StatusDescription, "OK");
                return;
            }
            //inizializza tracciamento utente
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("login", "method", "app");

            // Saving happens before MainPage is replaced, so the user info is already written when
            // the new root page is created.
            Application.Current.Properties["userInfo"] = JsonConvert.SerializeObject(resp.Data.Response);
            await Application.Current.SavePropertiesAsync();
            Application.Current.MainPage = new MainPage();
            // The cast throws unless MainPage derives from MasterDetailPage.
            App.MasterDetail = (MasterDetailPage)Application.Current.MainPage;

        }

        async void RegistrationButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PushModalAsync(new NavigationPage(new RegistrationPage()));
        }

        async void VideoButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PushModalAsync(new NavigationPage(new VideoPage()));
        }

    }
}
