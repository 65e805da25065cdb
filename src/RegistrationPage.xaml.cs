/*
 * Collects a new user's registration details and sends them to the AddCustomer service. The
 * constructor fills the user province picker and the reseller region picker from two blocking GET
 * calls. Picking a region rebuilds the reseller province picker from the cached region list.
 * Picking a province then POSTs to fetch that province's resellers. The registration handler
 * checks the passwords and the consents, posts the form, and on a "0" status logs a sign-up event
 * and closes the modal page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RestSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace Nornetix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ContentPage
    {
        /// <summary>
        /// Resellers from the latest province query; it is replaced each time a province is picked
        /// and stays null until then.
        /// </summary>
        List<reseller> risp;
        /// <summary>
        /// Region/province pairs loaded once in the constructor; the region handler filters them
        /// locally with no further request.
        /// </summary>
        List<region> rispR;
        /// <summary>
        /// Static, so every instance shares it; it is reassigned in each constructor and again
        /// after a successful registration.
        /// </summary>
        static IEventTracker eventTracker;

        public RegistrationPage()
        {
            InitializeComponent();

            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("pagina_registrazione");

            NavigationPage.SetHasNavigationBar(this, false);

            // Each link label opens its page modally inside a NavigationPage; both informativa
            // labels open the same InformativaPage.
            var lnkPrivacyGR = new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    Navigation.PushModalAsync(new NavigationPage(new PrivacyPolicyPage()));
                })
            };
            lnkPrivacy.GestureRecognizers.Add(lnkPrivacyGR);

            var lnkRegGR = new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    Navigation.PushModalAsync(new NavigationPage(new RegolamentoPage()));
                })
            };
            lnkRegolamento.GestureRecognizers.Add(lnkRegGR);

            var lnkIGR = new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    Navigation.PushModalAsync(new NavigationPage(new InformativaPage()));
                })
            };
            lnkInformativa1.GestureRecognizers.Add(lnkIGR);

            var lnkI2GR = new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    Navigation.PushModalAsync(new NavigationPage(new InformativaPage()));
                })
            };
            lnkInformativa2.GestureRecognizers.Add(lnkI2GR);

            var client = new RestClient()
            {
                BaseUrl = new Uri(AppConfiguration.baseUrl)
            };

            var Request = new RestRequest();
            Request.Resource = "GetAllProvince";
            Request.Method = Method.GET;

            // The call is synchronous and blocks the constructor; resp.Data is read with no status
            // check, and with no answer the pickers stay empty.
            var resp = client.Execute<getProvinceResponse>(Request);
            
            // A missing body becomes an empty list, so the loop adds nothing instead of throwing.
            var province = resp.Data?.Response ?? new List<string>();
            uiUserProvince.Items.Clear();
            foreach (string p in province)
            {
                uiUserProvince.Items.Add(p);
            }

            // Recupero regioni e province dei Rivenditori 

            var client2 = new RestClient()
            {
                BaseUrl = new Uri(AppConfiguration.baseUrl)
            };

            var Request2 = new RestRequest();
            Request2.Resource = "GetRRegProv";
            Request2.Method = Method.GET;

            var resp2 = client2.Execute<getRegionResponse>(Request2);

            rispR = resp2.Data?.Response ?? new List<region>();
            uiResellerProv.Items.Clear();
            uiResellerRegione.Items.Clear();
            // One picker entry per region: pairs (Lazio, RM) and (Lazio, LT) yield a single
            // "Lazio".
            foreach (string r in rispR.Select(p => p.Region).Distinct())
            {
                uiResellerRegione.Items.Add(r);
            }

            // Changing region rebuilds the province list, so the reseller province picker only
            // offers provinces of the chosen region.
            uiResellerRegione.SelectedIndexChanged += (sender, e) =>
            {
                uiResellerProv.Items.Clear();

                foreach (string pp in rispR.Where(p => p.Region == uiResellerRegione.SelectedItem.ToString()).Select(p => p.Province).Distinct())
                {
                    uiResellerProv.Items.Add(pp);
                }

            };

            //Caricamento lista rivenditori 
            uiResellerProv.SelectedIndexChanged += (sender, e) =>
            {
                // The reseller list is cleared before the request, so resellers from an earlier
                // province never remain, even if the request fails.
                uiReseller.Items.Clear();
                if(uiResellerProv.SelectedItem != null)
                {
                    var client3 = new RestClient()
                    {
                        BaseUrl = new Uri(AppConfiguration.baseUrl)
                    };


                    var Request3 = new RestRequest();
                    Request3.Resource = "GetResellersByProv";

                    // The region type is reused as the request body with only Province set; its
                    // other properties serialize with default values.
                    region pp = new region();
                    pp.Province = uiResellerProv.SelectedItem.ToString();

                    Request3.AddParameter("application/json", JsonConvert.SerializeObject(pp), ParameterType.RequestBody);
                    Request3.Method = Method.POST;

                    var resp3 = client3.Execute<getResellerResponse>(Request3);

                    risp = resp3.Data?.Response ?? new List<reseller>();

                    // The returned list is filtered again by ResProvince, so any reseller whose
                    // province string differs from the selection is not shown.
                    foreach (string r in risp.Where(p => p.ResProvince == uiResellerProv.SelectedItem.ToString()).Select(p => p.ResName))
                    {
                        uiReseller.Items.Add(r);
                    }
                }
                
            };



        }
        async void RegistrationButtonClicked(object sender, EventArgs e)
        {
            // Plain string comparison; two empty or two null entries count as matching.
            if (uiUserPasswordConfirm.Text != uiUserPassword.Text)
            {
                await DisplayAlert("Errore", "Le password inserite non coincidono", "OK");
                return;
            }
            // Consents A and B are mandatory, C is optional and only recorded.
            if (tPrivacyA.IsToggled == false || tPrivacyB.IsToggled == false)
            {
                await DisplayAlert("Errore", "E' necessario autorizzare il trattamento dei dati e accettare il regolamento", "OK");
                return;
            }
            userInfo regData = new userInfo();

            
            regData.City = uiUserCity.Text;
            regData.Address = uiUserAddress.Text;
            regData.EMail = uiUserEmail.Text;
            regData.FirstName = uiUserName.Text;
            regData.LastName = uiUserLastName.Text;
            regData.Password = uiUserPassword.Text;
            // Each toggle is sent as "Y" or "N" rather than a boolean.
            if (tPrivacyA.IsToggled == true)
            {
                regData.PrivacyA = "Y";
            }
            else
            {
                regData.PrivacyA = "N";
            }
            if (tPrivacyB.IsToggled == true)
            {
                regData.PrivacyB = "Y";
            }
            else
            {
                regData.PrivacyB = "N";
            }
            if (tPrivacyC.IsToggled == true)
            {
                regData.PrivacyC = "Y";
            }
            else
            {
                regData.PrivacyC = "N";
            }
            // With no selection SelectedItem is null, and ToString throws; the catch leaves
            // Province unset, so the field is effectively optional. The two blocks below treat
            // Reseller and Tipology the same way.
            try
            {
                regData.Province = uiUserProvince.SelectedItem.ToString();
            } catch (Exception ex)
            {

            }
            try
            {
                regData.Reseller = uiReseller.SelectedItem.ToString();
            }
            catch (Exception ex)
            {

            }
            try
            {
                regData.Tipology = uiUserJob.SelectedItem.ToString();
            }
            catch (Exception ex)
            {

            }
            
            regData.ZipCode = uiUserCap.Text;

            var client = new RestClient()
            {
                BaseUrl = new Uri(AppConfiguration.baseUrl)
            };

            var Request = new RestRequest();
            Request.Resource = "AddCustomer";
            Request.AddParameter("application/json", JsonConvert.SerializeObject(regData), ParameterType.RequestBody);
            Request.Method = Method.POST;

            // Unlike the constructor's calls, this request is awaited, so the UI stays responsive
            // while it runs.
            var resp = await client.ExecuteAsync<userRegistrationResponse>(Request);
            // No deserialized body, as on a network failure, shows the transport error text
            // instead of a service status.
            if (resp.Data == null)
            {
                await DisplayAlert("Errore", resp.ErrorMessage, "OK");
                return;
            }
            // The service signals success with the status string "0"; any other value shows its
            // description.
            if (resp.Data.StatusCode != "0")
            {
                await DisplayAlert("Errore", resp.Data.StatusDescription, "OK");
                return;
            }
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("sign_up", "method", "app");
            await DisplayAlert("Registrazione completata. Puoi effettuare ora il login.", "", "OK");
            // Closing a modal page assumes the page was pushed modally; the back button below
            // relies on the same.
            await Navigation.PopModalAsync();

        }

        async void RegistrationBackClicked(object sender, System.EventArgs args)
        {
            await Navigation.PopModalAsync();
        }
    }
}
