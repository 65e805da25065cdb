/*
 * Lets a user ask for a password reset by posting the typed e-mail address as JSON to the
 * NewPassword endpoint and reporting the reply in an alert. On success the page removes itself
 * from the modal stack; on failure it stays open so the user can try again.
 */
using System;
using Xamarin.Forms;
using RestSharp;
using Newtonsoft.Json;

namespace Nornetix.Views
{
    public partial class RecuperaPassword : ContentPage
    {
        public RecuperaPassword()
        {
            InitializeComponent();
            // With the bar hidden, RecuperaBackClicked is what returns from the page, by popping
            // the modal stack.
            NavigationPage.SetHasNavigationBar(this, false);

        }

        async void RecuperaBackClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        async void RecuperaButtonClicked(object sender, EventArgs e)
        {

            userLogin regData = new userLogin();

            regData.EMail = uiUserEmail.Text;

            var client = new RestClient();
            client.BaseUrl = new Uri(AppConfiguration.baseUrl);
            RestRequest Request = new RestRequest();
            Request.Resource = "NewPassword";
            // Only EMail is set on regData, so the body carries the address the user typed.
            Request.AddParameter("application/json", JsonConvert.SerializeObject(regData), ParameterType.RequestBody);
            Request.Method = RestSharp.Method.POST;

            // The reply is awaited, so the UI thread stays free until it arrives and the alert
            // appears.
            IRestResponse<getNewPasswordResponse> resp = await client.ExecuteAsync<getNewPasswordResponse>(Request);

            // Data is null when no reply could be deserialized, so the transport's error message
            // is shown instead.
            if (resp.Data == null)
            {
                await DisplayAlert("Errore", resp.ErrorMessage, "OK");
                return;
            }

            // A status of "0" means success; any other code shows the server's description and
            // leaves the page open.
            if (resp.Data.StatusCode != "0")
            {
                await DisplayAlert("Errore", resp.Data.StatusDescription, "OK");
            }
            else
            {
                await DisplayAlert("", "Controlla la tua casella e-mail, se l'indirizzo è corretto riceverai un messaggio con le indicazioni per modificare la tua password. Nel caso non dovessi riceverlo verifica anche tra la posta indesiderata.", "OK");
                
                // The await on DisplayAlert means the page closes only after the user dismisses
                // the message.
                await Navigation.PopModalAsync();
            }


        }
    }

}
