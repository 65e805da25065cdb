/*
 * Tests the app as a customer who is already logged in sees it. Each test's constructor first
 * registers and logs in a new customer on the server through AppTest and stores the result under
 * "userInfo", so every Launch finds a stored customer. Tests drive the app by tapping menu rows,
 * clicking buttons, or calling the web view's global callbacks ("cHandler", "cHandlerShare",
 * "loadmanuale", "loadPDF") in place of a page script. They then check the detail page, the modal
 * stack, the server's records and the "[event]", "[alert]", "[open]" and "[share]" lines the phone
 * printed. Keyed web addresses must carry the stored customer's HashKey directly after their
 * prefix.
 */
using System.IO;
using System.Linq;
using Nornetix.Views;
using Phone;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace Nornetix.Tests
{
    public class LoggedInTests : AppTest
    {
        /// <summary>
        /// The customer as the server's login returned it; its HashKey is what every keyed web
        /// address is checked against.
        /// </summary>
        readonly userInfo customer;

        /// <summary>
        /// Runs after AppTest's constructor has cleared the saved properties, so this customer is
        /// the only stored one; Register's static counter gives each test instance a distinct
        /// e-mail.
        /// </summary>
        public LoggedInTests()
        {
            customer = StoreLoggedInCustomer();
            // The photo tests write their own file and set this path; left null, a pick is
            // expected to send nothing, as ACancelledPickSendsNothing checks.
            Plugin.Media.CrossMedia.Current.PhotoPath = null;
        }

        /// <summary>
        /// Single throws if the page holds no web view or more than one.
        /// </summary>
        static FormsWebView Web(Page page) => page.Descendants().OfType<FormsWebView>().Single();

        /// <summary>
        /// The third check launches a new app, proving the removed "userInfo" entry is what startup
        /// reads, not only the page currently shown.
        /// </summary>
        void AssertLoggedOut()
        {
            Assert.IsType<MainPageNonLogged>(Application.Current.MainPage);
            Assert.False(PhoneHost.SavedProperties.ContainsKey("userInfo"));
            Assert.IsType<MainPageNonLogged>(Launch().MainPage);
        }

        /// <summary>
        /// Each row gives a menu title, the page type expected, the event id to find (null skips
        /// that check) and a web address prefix (null skips it); titles starting with " - " are
        /// submenu rows, matched exactly by TapMenu.
        /// </summary>
        [Theory]
        [InlineData("Homepage", typeof(HomePage), null, "app-home.aspx?")]
        [InlineData("Prodotti Nornetix", typeof(ProdottiNornetix), null, null)]
        [InlineData(" - Idropitture", typeof(Idropitture), "idropitture", null)]
        [InlineData(" - Smalti", typeof(Smalti), "smalti", null)]
        [InlineData(" - Linea antimuffa", typeof(LineaAntimuffa), "lineaantimuffa", null)]
        [InlineData(" - Vernici per legno", typeof(VerniciLegno), "vernici_legno", null)]
        [InlineData(" - Prodotti ausiliari", typeof(ProdottiAusiliari), "prodotti_ausiliari", null)]
        [InlineData(" - Linea esterni", typeof(LineaEsterni), "linea_esterni", null)]
        [InlineData("Mazzetta colori", typeof(MazzettaColori), "mazzetta_colori", "app-mazzetta-colori.aspx?")]
        [InlineData(" - Interni", typeof(MazzettaColori), "mazzetta_colori", "app-mazzetta-colori.aspx?")]
        [InlineData(" - Esterni", typeof(MazzettaColoriEsterni), "mazzetta_coloriesterni", "app-mazzetta-colori-esterni.aspx?")]
        [InlineData("Programma Nornetix Club", typeof(CatalogoNornetix), "catalogo_nornetix", null)]
        [InlineData(" - Come accumulare punti", typeof(CatalogoNornetix), "catalogo_nornetix", null)]
        [InlineData(" - Carica nuovi punti", typeof(CaricaPunti), "caricamento_punti", null)]
        [InlineData(" - Il tuo saldo punti", typeof(SaldoPunti), "saldo_punti", "app-estratto-conto.aspx?")]
        [InlineData("Video", typeof(VideoPage2), null, null)]
        [InlineData("Preventivi", typeof(Preventivi), "preventivi", "/riservata/preventivi/app-preventivi.aspx?")]
        [InlineData(" - Manuale d'uso", typeof(PrevManuale), null, null)]
        [InlineData("Catalogo premi", typeof(CatalogoPremi), "catalogo_premi", "app-catalogo-premi.aspx?")]
        [InlineData("In contatto con Nornetix", typeof(InContattoConNornetix), "in_contatto", "/riservata/app-contatti.aspx?")]
        [InlineData("Cancella iscrizione", typeof(CancellaIscrizione), null, "/cancella.aspx?")]
        public void EachMenuEntryOpensItsPage(string title, System.Type pageType, string eventId, string keyedAddress)
        {
            AssertMenuEntryOpens(title, pageType, eventId);
            // The HashKey must follow the prefix immediately, e.g. "app-home.aspx?" followed by
            // the key.
            if (keyedAddress != null)
                Assert.Contains(keyedAddress + customer.HashKey, Web(Detail).Source);
        }

        [Fact]
        public void LogoutForgetsTheCustomer()
        {
            Launch();

            // "Logout" is a plain menu row; tapping it must both change the main page and remove
            // the stored customer.
            TapMenu("Logout");

            AssertLoggedOut();
        }

        [Theory]
        [InlineData(typeof(SocialWall), "/riservata/social/app-social-wall.aspx?v=2&")]
        [InlineData(typeof(SocialWallUpload), "/riservata/social/app-upload-foto.aspx?")]
        public void SocialWallPagesLoadWithTheCustomersKey(System.Type pageType, string keyedAddress)
        {
            Launch();

            // Created directly rather than from the menu, so the page's constructor alone must
            // read the stored customer's key.
            var page = (Page)System.Activator.CreateInstance(pageType);

            Assert.Contains(keyedAddress + customer.HashKey, Web(page).Source);
            // Called globally, as the page's script would call it; the app is expected to share
            // the text with a "Condividi: " prefix.
            FormsWebView.CallGlobalCallback("cHandlerShare", "https://portale.example/social/1");
            Assert.Contains("[share] Condividi: https://portale.example/social/1", Output);
        }

        [Theory]
        [InlineData("CUMULA", typeof(CaricaPunti))]
        [InlineData("PREMI", typeof(CatalogoPremi))]
        [InlineData("ESTRATTO", typeof(SaldoPunti))]
        [InlineData("MESSAGGI", typeof(InContattoConNornetix))]
        public void HomePageChoicesOpenTheirPages(string choice, System.Type pageType)
        {
            Launch();

            // The choice string is what the home page's script sends; each known value replaces
            // the detail with its page.
            FormsWebView.CallGlobalCallback("cHandler", choice);

            Assert.IsType(pageType, Detail);
        }

        [Fact]
        public void HomePageInesistenteLogsOut()
        {
            Launch();

            // A value the app does not recognise logs the customer out rather than being ignored.
            FormsWebView.CallGlobalCallback("cHandler", "INESISTENTE");

            AssertLoggedOut();
        }

        static CaricaPunti OpenCaricaPunti()
        {
            Launch();
            TapMenu(" - Carica nuovi punti");
            // The cast throws if the menu row opened any other page.
            return (CaricaPunti)Detail;
        }

        [Theory]
        [InlineData("btnBarcode", "txtBarCode", BarcodeFormat.EAN_13, "8001234567890")]
        [InlineData("btnQRcode", "txtQRCode", BarcodeFormat.QR_CODE, "NRX-QR-0001")]
        public void AScannedCodeLandsInItsField(string button, string field, BarcodeFormat format, string code)
        {
            var page = OpenCaricaPunti();

            // The scan button opens the scanner as the detail; IsType returns it typed, so Deliver
            // can hand it a scan result.
            page.FindByName<ImageButton>(button).SendClicked();
            Assert.IsType<ZXingScannerPage>(Detail).Deliver(new Result(code, null, null, format));

            // After the scan the detail goes back to the same CaricaPunti instance, not a new one,
            // so the code stays in its field.
            Assert.Same(page, Detail);
            Assert.Equal(code, page.FindByName<Entry>(field).Text);
        }

        /// <summary>
        /// The second row sends a barcode alone with a null QR field and checks the singular "1
        /// punto" wording.
        /// </summary>
        [Theory]
        [InlineData("8001234567890", "NRX-QR-0001", "Hai guadagnato 30 punti")]
        [InlineData("80012341", null, "Hai guadagnato 1 punto")]
        public void SendingCodesShowsThePointsEarned(string barCode, string qrCode, string earned)
        {
            var page = OpenCaricaPunti();
            page.FindByName<Entry>("txtBarCode").Text = barCode;
            page.FindByName<Entry>("txtQRCode").Text = qrCode;

            Click(page, "Invia codici");

            // The success page is shown modally, inside a NavigationPage, as Modal expects.
            var success = Assert.IsType<CaricaPuntiSuccess>(Modal);
            Assert.Equal(earned, success.FindByName<Label>("labelFormatted").FormattedText.ToString());
            Assert.Contains("[event] punti_caricati", Output);
            var stored = StoredUser;
            // The customer is stored again after a load; it must keep the same HashKey.
            Assert.Equal(customer.HashKey, stored.HashKey);
            // Closing the success page must leave no modal on the stack.
            Click(success, "Inserisci un altro prodotto");
            Assert.Empty(Application.Current.NavigationProxy.ModalStack);
        }

        [Fact]
        public void SendingAnUnknownOrAlreadyLoadedCodeShowsTheRefusal()
        {
            var page = OpenCaricaPunti();
            var barCode = page.FindByName<Entry>("txtBarCode");
            barCode.Text = "8001234567906";
            // The first send loads the code; closing the success page returns to the same page,
            // whose field keeps the code.
            Click(page, "Invia codici");
            Click(Modal, "Inserisci un altro prodotto");

            // Sending the same code again is refused as already loaded; then an unknown code is
            // refused too.
            Click(page, "Invia codici");
            barCode.Text = "0000000000000";
            Click(page, "Invia codici");

            Assert.Contains("[alert] Errore: Il codice 8001234567906 è già stato caricato", Output);
            Assert.Contains("[alert] Errore: Il codice 0000000000000 non è valido", Output);
            Assert.Empty(Application.Current.NavigationProxy.ModalStack);
        }

        [Fact]
        public void SendingCodesWithTheServerDownShowsTheTransportError()
        {
            var page = OpenCaricaPunti();
            page.FindByName<Entry>("txtBarCode").Text = "8001234567890";

            // WithNoServer restores the real address afterwards and gives the closed port, which
            // the error text must contain.
            var closedPort = WithNoServer(() => Click(page, "Invia codici"));

            Assert.Contains("[alert] Errore: ", Output);
            Assert.Contains(closedPort.ToString(), Output);
            // A transport error leaves the page in place and opens no modal.
            Assert.Same(page, Detail);
            Assert.Empty(Application.Current.NavigationProxy.ModalStack);
        }

        static Preventivi OpenPreventivi()
        {
            Launch();
            TapMenu("Preventivi");
            // The cast throws if the detail is not the quotes page.
            return (Preventivi)Detail;
        }

        [Fact]
        public void PreventiviLoadManualeOpensTheVideoWhosePdfButtonOpensTheManual()
        {
            OpenPreventivi();

            // The empty argument is what the script sends; the video opens modally with the PDF
            // button and Chiudi.
            FormsWebView.CallGlobalCallback("loadmanuale", "");
            var video = Assert.IsType<VideoPagePrev>(Modal);
            Click(video, "Scarica il manuale in PDF");
            Click(video, "Chiudi");

            Assert.Contains("[open] https://portale.example/riservata/preventivi/manuale.pdf", Output);
            Assert.Empty(Application.Current.NavigationProxy.ModalStack);
        }

        [Fact]
        public void PreventiviLoadPdfOpensThePdfAndShowsTheQuote()
        {
            OpenPreventivi();

            // The argument is a query string; it is appended both to the external PDF address and
            // to the quote sheet now shown in the web view.
            FormsWebView.CallGlobalCallback("loadPDF", "id=42");

            Assert.Contains("[open] https://portale.example/riservata/preventivi/pdf1.aspx?id=42", Output);
            Assert.Contains("[event] stampa_preventivo", Output);
            Assert.EndsWith("/riservata/preventivi/app-scheda-preventivo.aspx?id=42", Web(Detail).Source);
        }

        [Fact]
        public void PreventiviMessagesShowThePhotoPageShareAndLogOut()
        {
            OpenPreventivi();

            FormsWebView.CallGlobalCallback("cHandler", "GETPHOTO");
            Assert.IsType<getphoto>(Detail);
            FormsWebView.CallGlobalCallback("cHandlerShare", "Il mio preventivo");
            Assert.Contains("[share] Condividi: Il mio preventivo", Output);
            // GETPHOTO replaced the detail, so the quotes page is opened again before the next
            // callback.
            OpenPreventivi();
            // Remembering the output length lets the next check look only at what was printed
            // after this point.
            var shown = Output.Length;
            FormsWebView.CallGlobalCallback("cHandler", "INESISTENTE");

            // An unknown answer must log out without opening the photo page first.
            Assert.DoesNotContain("[event] open_getphoto", Output.Substring(shown));
            AssertLoggedOut();
        }

        [Fact]
        public void PreventiviGetImageKeepsTheQuotesAndTheAppRunsOn()
        {
            var quotes = OpenPreventivi();

            FormsWebView.CallGlobalCallback("cHandler", "GETIMAGE");

            // GETIMAGE must neither change the screen nor replace the quotes page.
            Assert.Same(App.MasterDetail, PhoneHost.Screen);
            Assert.Same(quotes, Detail);
        }

        [Theory]
        [InlineData("https://portale.example/riservata/preventivi/preventivo.pdf")]
        [InlineData("https://portale.example/riservata/preventivi/pdf1.aspx?id=7")]
        public void PreventiviPdfLinksOpenOutsideTheApp(string link)
        {
            var web = Web(OpenPreventivi());
            var address = web.Source;

            // A PDF link, including one reached through pdf1.aspx, is opened outside the app and
            // the web view keeps its address.
            web.Navigate(link);

            Assert.Contains("[open] " + link, Output);
            Assert.Equal(address, web.Source);
        }

        [Theory]
        [InlineData("Scatta la foto", "photo_added")]
        [InlineData("Scegli dalla Gallery", "gallery_added")]
        public void APhotoReachesTheServerUnderTheQuotesCode(string button, string eventId)
        {
            // Arbitrary bytes written to the file the media plugin returns; the server must store
            // exactly these.
            var photo = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            Plugin.Media.CrossMedia.Current.PhotoPath = Path.GetTempFileName();
            File.WriteAllBytes(Plugin.Media.CrossMedia.Current.PhotoPath, photo);
            OpenPreventivi();
            // The "PRV-" string is the quote code; it opens the photo page and becomes the key
            // under which the server stores the photo.
            FormsWebView.CallGlobalCallback("cHandler", "PRV-" + eventId);

            Click(Detail, button);

            Assert.Contains("[event] " + eventId, Output);
            Assert.Equal(photo, PhoneHost.Server.Photos["PRV-" + eventId]);
            // After the upload the detail shows the quote sheet for that code, with the code
            // followed by "&".
            Assert.Contains("/riservata/preventivi/app-scheda-preventivo.aspx?PRV-" + eventId + "&", Web(Detail).Source);
        }

        [Theory]
        [InlineData("Scatta la foto")]
        [InlineData("Scegli dalla Gallery")]
        public void ACancelledPickSendsNothing(string button)
        {
            OpenPreventivi();
            // No photo file is set, so each button's pick is cancelled.
            FormsWebView.CallGlobalCallback("cHandler", "PRV-NESSUNA");

            Click(Detail, button);

            Assert.False(PhoneHost.Server.Photos.ContainsKey("PRV-NESSUNA"));
            // A cancelled pick keeps the photo page and records nothing on the server.
            Assert.IsType<getphoto>(Detail);
        }

        [Fact]
        public void CancellaIscrizioneAnswersShowThePhotoPageOrLogOut()
        {
            Launch();
            TapMenu("Cancella iscrizione");

            // "OK" from the unsubscribe page opens the photo page, like GETPHOTO on the quotes
            // page.
            FormsWebView.CallGlobalCallback("cHandler", "OK");
            Assert.IsType<getphoto>(Detail);
            // The detail is the photo page now, so the unsubscribe page is opened again for the
            // second answer.
            TapMenu("Cancella iscrizione");
            var shown = Output.Length;
            FormsWebView.CallGlobalCallback("cHandler", "INESISTENTE");

            Assert.DoesNotContain("[event] open_getphoto", Output.Substring(shown));
            AssertLoggedOut();
        }

        [Fact]
        public void ManualeDusoOpensTheManualOutsideTheApp()
        {
            Launch();
            TapMenu(" - Manuale d'uso");

            // The manual opens outside the app, at the same address the quotes video uses.
            Click(Detail, "Scarica il manuale in PDF");

            Assert.Contains("[open] https://portale.example/riservata/preventivi/manuale.pdf", Output);
        }
    }
}
