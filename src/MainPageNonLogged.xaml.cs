/*
 * Provides the logged-out master-detail shell, which does no user loading and no device
 * registration. NavigateFromMenu builds a CustNavBar-wrapped page the first time a menu id is
 * chosen, stores it in MenuPages and shows it as Detail, so each entry keeps its own navigation
 * stack on later visits. The menu pane is then closed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Nornetix.Models;
using Nornetix.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nornetix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageNonLogged : MasterDetailPage
    {
        /// <summary>
        /// Cache from menu id to its wrapped page, owned by this instance; it starts empty, so each
        /// entry's page is built only when that entry is first selected.
        /// </summary>
        Dictionary<int, NavigationPage> MenuPages = new Dictionary<int, NavigationPage>();
        public MainPageNonLogged()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles only the logged-out menu's entries. Ids such as VideoPage2 or Preventivi have
        /// no case here, so nothing is cached and the lookup below throws KeyNotFoundException.
        /// </summary>
        public async Task NavigateFromMenu(int id)
        {
            // The LoginPage set as Detail in XAML is not in this cache, so the first LoginPage
            // selection builds a new LoginPage.
            if (!MenuPages.ContainsKey(id))
            {
                // The set of cases differs from the signed-in shell: Registrati is handled here,
                // while PrevManuale and CancellaIscrizione, like VideoPage2 and Preventivi, have
                // no case.
                switch (id)
                {
                    case (int)MenuItemType.HomePage:
                        MenuPages.Add(id, new CustNavBar(new HomePage()));
                        break;
                    case (int)MenuItemType.ProdottiNornetix:
                        MenuPages.Add(id, new CustNavBar(new ProdottiNornetix()));
                        break;
                    case (int)MenuItemType.LineaAntimuffa:
                        MenuPages.Add(id, new CustNavBar(new LineaAntimuffa()));
                        break;
                    case (int)MenuItemType.Smalti:
                        MenuPages.Add(id, new CustNavBar(new Smalti()));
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
                    // HaiAcquistatoNornetix caches a second CatalogoNornetix, so browsing under
                    // one entry does not change what the other entry shows.
                    case (int)MenuItemType.HaiAcquistatoNornetix:
                        MenuPages.Add(id, new CustNavBar(new CatalogoNornetix()));
                        break;
                    case (int)MenuItemType.CaricaPunti:
                        MenuPages.Add(id, new CustNavBar(new CaricaPunti()));
                        break;
                    case (int)MenuItemType.SaldoPunti:
                        MenuPages.Add(id, new CustNavBar(new SaldoPunti()));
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
                    // Registrati gets its own LoginPage instance, separate from the one cached
                    // under LoginPage.
                    case (int)MenuItemType.Registrati:
                        MenuPages.Add(id, new CustNavBar(new LoginPage()));
                        break;
                }
            }

            // Ids cached earlier return the same CustNavBar each time. For example, choosing
            // Coloranti, pushing another page, switching away and then choosing Coloranti again
            // shows that pushed page again.
            var newPage = MenuPages[id];

            if (newPage != null)
            {
                Detail = newPage;
                // The 100 ms wait before hiding the menu happens only on Android; on other
                // platforms IsPresented is cleared right after Detail is swapped, with nothing
                // awaited in between.
                if (Device.RuntimePlatform == Device.Android)
                    await Task.Delay(100);
                IsPresented = false;
            }



        }
    }
}
