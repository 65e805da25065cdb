/*
 * Builds the app's side menu as a flat list in which font size, 20 for headings and 16 for the
 * indented " - " entries, alone shows the nesting, and binds it to ListViewMenu. A tap on Logout
 * clears the stored "userInfo" property, saves properties and replaces the app's main page with
 * MainPageNonLogged. Any other tap passes the item's numeric id to MainPage.NavigateFromMenu.
 */
using Nornetix.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nornetix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        /// <summary>
        /// Order here is display order. Headings are ordinary entries too, so tapping "Mazzetta
        /// colori" and " - Interni" both navigate to MazzettaColori.
        /// </summary>
        List<HomeMenuItem> menuItems;

        /// <summary>
        /// Read on each tap rather than cached, and null whenever the application's main page is
        /// not a MainPage.
        /// </summary>
        MainPage RootPage { get => Application.Current.MainPage as MainPage; }
        public MenuPage()
        {
            InitializeComponent();

            menuItems = new List<HomeMenuItem>
            {
                new HomeMenuItem {Id = MenuItemType.HomePage, Title="Homepage", MenuItemFontSize = "20"},
                new HomeMenuItem {Id = MenuItemType.ProdottiNornetix, Title="Prodotti Nornetix", MenuItemFontSize = "20"},
                new HomeMenuItem {Id = MenuItemType.Idropitture, Title=" - Idropitture", MenuItemFontSize = "16"},
                new HomeMenuItem {Id = MenuItemType.Smalti, Title=" - Smalti", MenuItemFontSize = "16"},
                new HomeMenuItem {Id = MenuItemType.LineaAntimuffa, Title=" - Linea antimuffa", MenuItemFontSize = "16"},
                new HomeMenuItem {Id = MenuItemType.VerniciLegno, Title=" - Vernici per legno", MenuItemFontSize = "16"},
                new HomeMenuItem {Id = MenuItemType.ProdottiAusiliari, Title=" - Prodotti ausiliari", MenuItemFontSize = "16"},
                new HomeMenuItem {Id = MenuItemType.LineaEsterni, Title=" - Linea esterni", MenuItemFontSize = "16"},
                new HomeMenuItem {Id = MenuItemType.MazzettaColori, Title="Mazzetta colori", MenuItemFontSize = "20"},
                new HomeMenuItem {Id = MenuItemType.MazzettaColori, Title=" - Interni", MenuItemFontSize = "16" },
                new HomeMenuItem {Id = MenuItemType.MazzettaColoriEsterni, Title=" - Esterni", MenuItemFontSize = "16" },
                new HomeMenuItem {Id = MenuItemType.HaiAcquistatoNornetix, Title="Programma Nornetix Club", MenuItemFontSize = "20"},
                new HomeMenuItem {Id = MenuItemType.CatalogoNornetix, Title=" - Come accumulare punti", MenuItemFontSize = "16"},
                new HomeMenuItem {Id = MenuItemType.CaricaPunti, Title=" - Carica nuovi punti", MenuItemFontSize = "16"},
                new HomeMenuItem {Id = MenuItemType.SaldoPunti, Title=" - Il tuo saldo punti", MenuItemFontSize = "16"},
                new HomeMenuItem {Id = MenuItemType.VideoPage2, Title="Video", MenuItemFontSize = "20" },
                new HomeMenuItem {Id = MenuItemType.Preventivi, Title="Preventivi", MenuItemFontSize = "20"},
                new HomeMenuItem {Id = MenuItemType.PrevManuale, Title=" - Manuale d'uso", MenuItemFontSize = "16"},
                new HomeMenuItem {Id = MenuItemType.CatalogoPremi, Title="Catalogo premi", MenuItemFontSize = "20"},
                new HomeMenuItem {Id = MenuItemType.InContattoConNornetix, Title="In contatto con Nornetix", MenuItemFontSize = "20"},
                new HomeMenuItem {Id = MenuItemType.LogOut, Title="Logout", MenuItemFontSize = "20"},
                new HomeMenuItem {Id = MenuItemType.CancellaIscrizione, Title="Cancella iscrizione", MenuItemFontSize = "20"}
            };

            ListViewMenu.ItemsSource = menuItems;

            // Highlights Homepage at start; setting SelectedItem in code does not raise
            // ItemTapped, so no navigation happens here.
            ListViewMenu.SelectedItem = menuItems[0];
            ListViewMenu.ItemTapped += async (sender, e) =>
            {
                // The enum is cast to int because NavigateFromMenu takes an int id; Logout is
                // compared the same way.
                var id = (int)((HomeMenuItem)e.Item).Id;
                if (id == (int)MenuItemType.LogOut)
                {
                    //quando faccio logout elimino le properties
                    Application.Current.Properties.Remove("userInfo");
                    // Saving makes the removal last across restarts, so the user is not taken as
                    // logged in on next launch.
                    await Application.Current.SavePropertiesAsync();

                    // Replacing the whole main page drops this menu and its MainPage along with
                    // it.
                    Application.Current.MainPage = new MainPageNonLogged();
                }
                else
                    await RootPage.NavigateFromMenu(id);
            };
        }
    }
}
