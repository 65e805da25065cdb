/*
 * Builds the side menu shown before login: a fixed list of entries with the first one preselected,
 * plus a tap handler. A tapped entry either clears the stored user info and replaces the app's
 * main page with a login page, or has its id passed to the root page's NavigateFromMenu.
 */
using System;
using System.Collections.Generic;
using Nornetix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nornetix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPageNonLogged : ContentPage
    {
        /// <summary>
        /// Re-read on every access, so it tracks the current main page; the 'as' cast yields null
        /// when the main page is another type.
        /// </summary>
        MainPageNonLogged RootPage => Application.Current.MainPage as MainPageNonLogged;
        List<HomeMenuItem> menuItems;

        public MenuPageNonLogged()
        {
            InitializeComponent();

            // List order is display order; size 20 marks top-level entries, while size 16 with a
            // leading " - " marks sub-entries under the products heading.
            menuItems = new List<HomeMenuItem>
            {
                new HomeMenuItem {Id=MenuItemType.LoginPage, Title="Login", MenuItemFontSize="20"},
                new HomeMenuItem { Id = MenuItemType.ProdottiNornetix, Title="Prodotti Nornetix", MenuItemFontSize="20" },
                new HomeMenuItem { Id = MenuItemType.Idropitture, Title=" - Idropitture", MenuItemFontSize="16" },
                new HomeMenuItem { Id = MenuItemType.Smalti, Title=" - Smalti", MenuItemFontSize="16" },
                new HomeMenuItem { Id = MenuItemType.LineaAntimuffa, Title=" - Linea antimuffa", MenuItemFontSize="16" },
                new HomeMenuItem { Id = MenuItemType.VerniciLegno, Title=" - Vernici per legno", MenuItemFontSize="16" },
                new HomeMenuItem { Id = MenuItemType.ProdottiAusiliari, Title=" - Prodotti ausiliari", MenuItemFontSize="16" },
                new HomeMenuItem { Id = MenuItemType.LineaEsterni, Title=" - Linea esterni", MenuItemFontSize="16" },
            };

            ListViewMenu.ItemsSource = menuItems;
            ListViewMenu.SelectedItem = menuItems[0];

            ListViewMenu.ItemTapped += async (sender, e) =>
            {
                // The enum id is turned into an int so it can be compared and passed on.
                int id = (int)((HomeMenuItem)e.Item).Id;
                // No entry in this list has the LogOut id, so this branch runs only if such an item
                // is added.
                if (id == (int)MenuItemType.LogOut)
                {
                    //elimino l'utente dalla cache (SharedPreferences / UserDefaults)
                    Application.Current.Properties.Remove("userInfo");
                    // Saves the removal so the user info is also gone on the next launch.
                    await Application.Current.SavePropertiesAsync();

                    Application.Current.MainPage = new LoginPage();
                }
                else
                {
                    // Needs the main page to be a MainPageNonLogged, since RootPage is null
                    // otherwise.
                    await RootPage.NavigateFromMenu(id);
                }
            };
        }
    }
}
