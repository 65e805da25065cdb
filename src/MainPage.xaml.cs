/*
 * Builds the signed-in master-detail shell. The constructor logs a page event, restores the
 * current user from the application's stored properties into AppConfiguration.currentUser, and,
 * when that user has a non-empty HashKey, posts the saved push token and device string to the
 * Device endpoint. NavigateFromMenu maps a menu id to a page wrapped in a CustNavBar, creates it
 * on the first request and keeps it in MenuPages, then swaps it into Detail and closes the menu
 * pane. Because pages are cached per id, returning to an entry shows the same navigation stack the
 * user left.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Nornetix.Models;
using Nornetix.Renderer;
using Newtonsoft.Json;
using RestSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nornetix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Static, so every MainPage shares it; each constructor call replaces it with whatever
        /// DependencyService resolves at that moment.
        /// </summary>
        static IEventTracker eventTracker;
        /// <summary>
        /// Cache from menu id to its wrapped page, owned by this instance; an entry is added once
        /// and then reused for as long as this MainPage lives.
        /// </summary>
        Dictionary<int, NavigationPage> MenuPages = new Dictionary<int, NavigationPage>();
        public MainPage()
        {
            InitializeComponent();

            eventTracker = DependencyService.Get<IEventTracker>();

            eventTracker.SendEvent("mainpage");

            // Both preferences fall back to an empty string when unset, so the registration below
            // can go out with an empty token or OS.
            string mytok = Preferences.Get("tok", "");

            string OSVersion = Preferences.Get("dev", "");

            // The Properties indexer throws if no userInfo entry was stored, so this page must be
            // created only after that value has been saved.
            string userInfo = Application.Current.Properties["userInfo"] as string;
            AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(userInfo);

            // A null HashKey throws here, and an empty one skips device registration entirely.
            if (AppConfiguration.currentUser.HashKey.Length > 0)
            {
                pushRegistration pr = new pushRegistration();
                pr.HashKey = AppConfiguration.currentUser.HashKey;


                try
                {
                    pr.Token = mytok;
                    pr.OS = OSVersion;
                }
                catch (Exception)
                {
                    pr.Token = "-";
                    pr.OS = "-";
                }

                // The request is a JSON POST to baseUrl plus the Device resource. Execute is the
                // synchronous call, so the constructor does not return until the call completes.
                var client = new RestClient();

                client.BaseUrl = new Uri(AppConfiguration.baseUrl);



                var request = new RestRequest();
                request.Resource = "Device";
                request.AddParameter("application/json", JsonConvert.SerializeObject(pr), ParameterType.RequestBody);
                request.Method = Method.POST;
                client.Execute<userloginResponse>(request);
            }

        }

        public async Task NavigateFromMenu(int id)
        {
            // The HomePage set as Detail in XAML is not in this cache, so the first HomePage
            // selection builds a second HomePage.
            if (!MenuPages.ContainsKey(id))
            {
                // Only ids with a case here get cached; any other id leaves the cache unchanged,
                // and the lookup below then throws KeyNotFoundException.
                switch (id)
                {
                    case (int)MenuItemType.HomePage:
                        MenuPages.Add(id, new CustNavBar(new HomePage()));
                        break;
                    case (int)MenuItemType.ProdottiNornetix:
                        MenuPages.Add(id, new CustNavBar(new ProdottiNornetix()));
                        break;
                    case (int)MenuItemType.Smalti:
                        MenuPages.Add(id, new CustNavBar(new Smalti()));
                        break;
                    case (int)MenuItemType.LineaAntimuffa:
                        MenuPages.Add(id, new CustNavBar(new LineaAntimuffa()));
                        break;
                    case (int)MenuItemType.VerniciLegno:
                        MenuPages.Add(id, new CustNavBar(new VerniciLegno()));
                        break;
                    case (int)MenuItemType.Idropitture:
                        MenuPages.Add(id, new CustNavBar(new Idropitture()));
                        break;
                    case (int)MenuItemType.ProdottiAusiliari:
                        MenuPages.Add(id, new CustNavBar(new ProdottiAusiliari()));
                        break;
                    case (int)MenuItemType.Coloranti:
                        MenuPages.Add(id, new CustNavBar(new Coloranti()));
                        break;

                    case (int)MenuItemType.LineaEsterni:
                        MenuPages.Add(id, new CustNavBar(new LineaEsterni()));
                        break;
                    case (int)MenuItemType.MazzettaColori:
                        MenuPages.Add(id, new CustNavBar(new MazzettaColori()));
                        break;
                    case (int)MenuItemType.MazzettaColoriEsterni:
                        MenuPages.Add(id, new CustNavBar(new MazzettaColoriEsterni()));
                        break;
                    case (int)MenuItemType.CatalogoNornetix:
                        MenuPages.Add(id, new CustNavBar(new CatalogoNornetix()));
                        break;
                    // HaiAcquistatoNornetix and CatalogoNornetix each get their own CatalogoNornetix,
                    // with independent navigation stacks.
                    case (int)MenuItemType.HaiAcquistatoNornetix:
                        MenuPages.Add(id, new CustNavBar(new CatalogoNornetix()));
                        break;
                    case (int)MenuItemType.CaricaPunti:
                        MenuPages.Add(id, new CustNavBar(new CaricaPunti()));
                        break;
                    case (int)MenuItemType.SaldoPunti:
                        MenuPages.Add(id, new CustNavBar(new SaldoPunti()));
                        break;
                    case (int)MenuItemType.VideoPage2:
                        MenuPages.Add(id, new CustNavBar(new VideoPage2()));
                        break;
                    case (int)MenuItemType.Preventivi:
                        MenuPages.Add(id, new CustNavBar(new Preventivi("")));
                        break;
                    case (int)MenuItemType.PrevManuale:
                        MenuPages.Add(id, new CustNavBar(new PrevManuale("")));
                        break;
                    case (int)MenuItemType.CatalogoPremi:
                        MenuPages.Add(id, new CustNavBar(new CatalogoPremi()));
                        break;
                    case (int)MenuItemType.InContattoConNornetix:
                        MenuPages.Add(id, new CustNavBar(new InContattoConNornetix()));
                        break;
                    case (int)MenuItemType.Profilo:
                        MenuPages.Add(id, new CustNavBar(new Profilo()));
                        break;
                    case (int)MenuItemType.LoginPage:
                        MenuPages.Add(id, new CustNavBar(new LoginPage()));
                        break;
                    case (int)MenuItemType.CancellaIscrizione:
                        MenuPages.Add(id, new CustNavBar(new CancellaIscrizione()));
                        break;

                }
            }

            // Example: the first Smalti selection builds and stores a CustNavBar, and a later
            // Smalti selection reuses that same instance, so pages pushed inside it are still
            // there.
            var newPage = MenuPages[id];


            if (newPage != null)
            {
                Detail = newPage;
                // Detail is replaced first, and the master pane is hidden 100 ms later on every
                // platform, unlike the logged-out shell, which waits only on Android.
                await Task.Delay(100);
                IsPresented = false;
            }





        }
    }
}
