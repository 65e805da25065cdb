/*
 * Defines the menu entries with fixed values from 0 to 24. It also defines the menu item model,
 * which pairs one of these entries with a display title and layout settings.
 */
namespace Nornetix.Models
{
    public enum MenuItemType
    {
        HomePage = 0,
        ProdottiNornetix = 1,
        Smalti = 2,
        VerniciLegno = 3,
        Idropitture = 4,
        ProdottiAusiliari = 5,
        Coloranti = 6,
        LineaEsterni = 7,
        MazzettaColori = 8,
        MazzettaColoriEsterni = 9,
        HaiAcquistatoNornetix = 10,
        CatalogoNornetix = 11,
        CaricaPunti = 12,
        SaldoPunti = 13,
        VideoPage2 = 14,
        Preventivi = 15,
        PrevManuale = 16,
        CatalogoPremi = 17,
        InContattoConNornetix = 18,
        Profilo = 19,
        LogOut = 20,
        LoginPage = 21,
        LineaAntimuffa = 22,
        CancellaIscrizione = 23,
        Registrati = 24
    }
    public class HomeMenuItem
    {
        public MenuItemType Id { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Padding and font size are kept as strings, so any conversion to numbers is left to
        /// whoever reads them.
        /// </summary>
        public string MenuItemPadding { get; set; }

        public string MenuItemFontSize { get; set; }
    }
}
