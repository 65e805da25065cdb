/*
 * Tests the app with no stored customer, where a launch shows the non-logged main page with the
 * login page in its detail. Helpers fill the login, registration and password-recovery forms by
 * their element names, then click or tap through the AppTest helpers. Register creates an existing
 * customer directly on the server when a test needs one. Tests check the main page type, the modal
 * stack, what the test server recorded (Customers, PasswordRequests) and the printed "[alert]",
 * "[event]" and "[open]" lines. Transport errors come from WithNoServer or
 * ClickWhileTheServerIsSilent.
 */
using System.Linq;
using Nornetix.Views;
using Phone;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace Nornetix.Tests
{
    public class LoggedOutTests : AppTest
    {
        /// <summary>Types the e-mail and password into the login page shown.</summary>
        static Page FillLogIn(string email, string password)
        {
            // Reads the current detail, so it must be called while the login page is shown, as
            // right after Launch.
            var login = Detail;
            login.FindByName<Entry>("uiUserEmail").Text = email;
            login.FindByName<Entry>("uiUserPassword").Text = password;
            return login;
        }

        /// <summary>
        /// "Accedi" is the login button's text; Click also runs what the click left on the main
        /// thread.
        /// </summary>
        static void LogIn(string email, string password) => Click(FillLogIn(email, password), "Accedi");

        static void Tap(Page page, string labelName)
        {
            // FindByName finds the label by its name in the page; the tap is raised on its first
            // gesture recognizer.
            var label = page.FindByName<Label>(labelName);
            ((TapGestureRecognizer)label.GestureRecognizers[0]).SendTapped(label);
        }

        [Fact]
        public void LoginWithTheRightPasswordOpensTheMainPageAndStoresTheCustomer()
        {
            // The customer is created on the server before launch, so the app still starts logged
            // out.
            var customer = Register();
            var app = Launch();

            LogIn(customer.EMail, customer.Password);

            Assert.IsType<MainPage>(app.MainPage);
            Assert.Same(app.MainPage, App.MasterDetail);
            var stored = StoredUser;
            Assert.Equal(customer.EMail, stored.EMail);
            // The stored customer must hold the key the server gave at login, not only the typed
            // e-mail.
            Assert.NotEmpty(stored.HashKey);
            Assert.Contains("[event] login method=app", Output);
        }

        [Fact]
        public void LoginWithAWrongPasswordShowsTheServersRefusal()
        {
            var customer = Register();
            var app = Launch();

            // The server refuses the password; its message is shown and no customer is stored.
            LogIn(customer.EMail, "sbagliata");

            Assert.Contains("[alert] Errore: E-mail o password non corretti", Output);
            Assert.IsType<MainPageNonLogged>(app.MainPage);
            Assert.IsType<LoginPage>(Detail);
            Assert.False(PhoneHost.SavedProperties.ContainsKey("userInfo"));
        }

        [Fact]
        public void LoginWithNoServerAnsweringShowsTheTransportError()
        {
            var app = Launch();

            // The login reaches no server; the printed error must name the closed port.
            var closedPort = WithNoServer(() => LogIn("cliente@example.it", "segreta"));

            Assert.Contains("[alert] Errore: ", Output);
            Assert.Contains(closedPort.ToString(), Output);
            Assert.IsType<MainPageNonLogged>(app.MainPage);
        }

        [Fact]
        public void LoginGivesTheMainThreadBackWhileTheServerIsSilent()
        {
            var app = Launch();

            // The helper checks that no alert is printed while the server is holding the call,
            // then lets the dropped call finish.
            ClickWhileTheServerIsSilent(FillLogIn("cliente@example.it", "segreta"), "Accedi");

            Assert.Contains("[alert] Errore: ", Output);
            Assert.IsType<MainPageNonLogged>(app.MainPage);
        }

        static RegistrationPage OpenRegistration()
        {
            Launch();
            Click(Detail, "Registrati");
            // "Registrati" on the login page opens the registration form modally.
            return Assert.IsType<RegistrationPage>(Modal);
        }

        [Fact]
        public void RegistrationFillsTheProvinceRegionAndResellerPickers()
        {
            var page = OpenRegistration();
            var regions = page.FindByName<Picker>("uiResellerRegione");
            var provinces = page.FindByName<Picker>("uiResellerProv");
            var resellers = page.FindByName<Picker>("uiReseller");

            Assert.Equal(new[] { "Bergamo", "Brescia", "Cuneo", "Latina", "Milano", "Roma", "Torino" },
                page.FindByName<Picker>("uiUserProvince").Items);
            // Regions come from the server; choosing one fills the provinces, and choosing a
            // province fills the resellers.
            Assert.Equal(new[] { "Lombardia", "Lazio", "Piemonte" }, regions.Items);
            regions.SelectedItem = "Lombardia";
            Assert.Equal(new[] { "Brescia", "Milano" }, provinces.Items);
            provinces.SelectedItem = "Milano";
            Assert.Equal(new[] { "Colorificio Bianchi", "Colorificio Rossi" }, resellers.Items);
            // Changing the region refills the provinces and empties the resellers, since no
            // province is chosen yet.
            regions.SelectedItem = "Lazio";
            Assert.Equal(new[] { "Roma" }, provinces.Items);
            Assert.Empty(resellers.Items);
        }

        [Fact]
        public void RegistrationOpensWithEmptyPickersWhenTheServerIsDown()
        {
            Launch();

            // With no server the form still opens, with every picker the server fills left empty.
            WithNoServer(() => Click(Detail, "Registrati"));

            var page = Assert.IsType<RegistrationPage>(Modal);
            Assert.Empty(page.FindByName<Picker>("uiUserProvince").Items);
            Assert.Empty(page.FindByName<Picker>("uiResellerRegione").Items);
        }

        /// <summary>
        /// Fills a form that passes every check, so each test can break one field or change the
        /// e-mail.
        /// </summary>
        static RegistrationPage FillRegistration(string email)
        {
            var page = OpenRegistration();
            page.FindByName<Entry>("uiUserName").Text = "Lucia";
            page.FindByName<Entry>("uiUserEmail").Text = email;
            page.FindByName<Entry>("uiUserPassword").Text = "colori";
            page.FindByName<Entry>("uiUserPasswordConfirm").Text = "colori";
            page.FindByName<Switch>("tPrivacyA").IsToggled = true;
            page.FindByName<Switch>("tPrivacyB").IsToggled = true;
            return page;
        }

        [Theory]
        [InlineData("uiUserPasswordConfirm", "[alert] Errore: Le password inserite non coincidono")]
        [InlineData("tPrivacyA", "[alert] Errore: E' necessario autorizzare il trattamento dei dati e accettare il regolamento")]
        [InlineData("tPrivacyB", "[alert] Errore: E' necessario autorizzare il trattamento dei dati e accettare il regolamento")]
        public void RegistrationIsRefusedOnTheFormsChecks(string field, string alert)
        {
            var page = FillRegistration("lucia.check@example.it");
            // The field name gives either the password confirmation entry, which gets a different
            // password, or one of the two privacy switches, which is turned off.
            if (page.FindByName(field) is Entry confirm)
                confirm.Text = "diversa";
            else
                page.FindByName<Switch>(field).IsToggled = false;

            Click(page, "Registrati");

            Assert.Contains(alert, Output);
            Assert.Same(page, Modal);
            // The server has no customer with this e-mail, so the refusal came from the form's own
            // checks before any call.
            Assert.DoesNotContain(PhoneHost.Server.Customers, c => (string)c["EMail"] == "lucia.check@example.it");
        }

        [Fact]
        public void ACompleteRegistrationAddsTheCustomerWhoCanThenLogIn()
        {
            var page = FillRegistration("lucia@example.it");
            // A province is chosen so the check below can see it in the customer the server
            // stored.
            page.FindByName<Picker>("uiUserProvince").SelectedItem = "Milano";

            Click(page, "Registrati");

            // The success text is followed by ": " where the refusals put their message.
            Assert.Contains("[alert] Registrazione completata. Puoi effettuare ora il login.: ", Output);
            Assert.Contains("[event] sign_up method=app", Output);
            Assert.Empty(Application.Current.NavigationProxy.ModalStack);
            Assert.Contains(PhoneHost.Server.Customers, c => (string)c["EMail"] == "lucia@example.it" && (string)c["Province"] == "Milano");
            // Logging in with the registration's password proves the server stored the new
            // customer as typed.
            LogIn("lucia@example.it", "colori");
            Assert.IsType<MainPage>(Application.Current.MainPage);
        }

        [Fact]
        public void RegistrationRefusesAnEmailAlreadyRegistered()
        {
            // The e-mail already exists on the server, which refuses the registration; the form
            // stays open.
            var customer = Register();
            var page = FillRegistration(customer.EMail);

            Click(page, "Registrati");

            Assert.Contains("[alert] Errore: L'indirizzo e-mail è già registrato", Output);
            Assert.Same(page, Modal);
        }

        [Fact]
        public void RegistrationWithTheServerDownShowsNoResellersAndTheTransportError()
        {
            var page = FillRegistration("lucia.offline@example.it");
            // The region is chosen while the server answers, so the provinces are filled.
            page.FindByName<Picker>("uiResellerRegione").SelectedItem = "Lombardia";

            var closedPort = WithNoServer(() =>
            {
                // The province is chosen with no server, so loading its resellers fails and their
                // list stays empty.
                page.FindByName<Picker>("uiResellerProv").SelectedItem = "Milano";
                Click(page, "Registrati");
            });

            Assert.Empty(page.FindByName<Picker>("uiReseller").Items);
            Assert.Contains("[alert] Errore: ", Output);
            Assert.Contains(closedPort.ToString(), Output);
            Assert.Same(page, Modal);
        }

        [Theory]
        [InlineData("lnkPrivacy", typeof(PrivacyPolicyPage), "app-informativa-cookie.aspx")]
        [InlineData("lnkInformativa1", typeof(InformativaPage), "app-informativa-privacy.aspx")]
        [InlineData("lnkInformativa2", typeof(InformativaPage), "app-informativa-privacy.aspx")]
        [InlineData("lnkRegolamento", typeof(RegolamentoPage), "app-regolamento.aspx")]
        public void RegistrationLinksOpenTheirPagesWhosePdfLinksOpenOutside(string link, System.Type pageType, string address)
        {
            // Each link label opens its page modally above the registration form.
            var registration = OpenRegistration();

            Tap(registration, link);

            var page = Modal;
            Assert.IsType(pageType, page);
            var web = page.FindByName<FormsWebView>("VistaWeb");
            Assert.EndsWith(address, web.Source);
            // A PDF link opens outside the app and the web view stays on its own page.
            web.Navigate("https://portale.example/docs/regolamento.pdf");
            Assert.Contains("[open] https://portale.example/docs/regolamento.pdf", Output);
            Assert.EndsWith(address, web.Source);
            // Chiudi closes only this page, leaving the registration form on top.
            Click(page, "Chiudi");
            Assert.Same(registration, Modal);
        }

        /// <summary>Opens password recovery from the login page of a new app and types the e-mail.</summary>
        static Page OpenPasswordRecovery(string email)
        {
            Launch();
            // The forgotten-password label on the login page opens the recovery form modally.
            Tap(Detail, "forgetPasswordLabel");
            var page = Assert.IsType<RecuperaPassword>(Modal);
            page.FindByName<Entry>("uiUserEmail").Text = email;
            return page;
        }

        [Fact]
        public void PasswordRecoveryForARegisteredEmailConfirmsAndCloses()
        {
            var customer = Register();
            var page = OpenPasswordRecovery(customer.EMail);

            Click(page, "Invia");

            // The expected line has nothing before the colon.
            Assert.Contains("[alert] : Controlla la tua casella e-mail", Output);
            // The server records each e-mail that recovery was asked for.
            Assert.Contains(customer.EMail, PhoneHost.Server.PasswordRequests);
            Assert.Empty(Application.Current.NavigationProxy.ModalStack);
        }

        [Fact]
        public void PasswordRecoveryForAnUnknownEmailShowsTheRefusalAndStays()
        {
            var page = OpenPasswordRecovery("nessuno@example.it");

            Click(page, "Invia");

            Assert.Contains("[alert] Errore: L'indirizzo e-mail non risulta registrato", Output);
            Assert.Same(page, Modal);
            // On a refusal the form stays open and keeps the e-mail as typed.
            Assert.Equal("nessuno@example.it", page.FindByName<Entry>("uiUserEmail").Text);
        }

        [Fact]
        public void PasswordRecoveryGivesTheMainThreadBackWhileTheServerIsSilentThenShowsTheError()
        {
            var page = OpenPasswordRecovery("cliente@example.it");

            // The alert must come only after the silent server drops the call; the form stays
            // open.
            ClickWhileTheServerIsSilent(page, "Invia");

            Assert.Contains("[alert] Errore: ", Output);
            Assert.Same(page, Modal);
        }

        [Fact]
        public void ComeFunzionaOpensTheVideoAndChiudiClosesIt()
        {
            Launch();

            // "Come funziona?" on the login page opens the video modally.
            Click(Detail, "Come funziona?");
            var page = Assert.IsType<VideoPage>(Modal);
            Click(page, "Chiudi");

            Assert.Empty(Application.Current.NavigationProxy.ModalStack);
        }

        /// <summary>
        /// Logged out, the menu offers the login page and the product pages; the Login row checks
        /// no event.
        /// </summary>
        [Theory]
        [InlineData("Login", typeof(LoginPage), null)]
        [InlineData("Prodotti Nornetix", typeof(ProdottiNornetix), null)]
        [InlineData(" - Idropitture", typeof(Idropitture), "idropitture")]
        [InlineData(" - Smalti", typeof(Smalti), "smalti")]
        [InlineData(" - Linea antimuffa", typeof(LineaAntimuffa), "lineaantimuffa")]
        [InlineData(" - Vernici per legno", typeof(VerniciLegno), "vernici_legno")]
        [InlineData(" - Prodotti ausiliari", typeof(ProdottiAusiliari), "prodotti_ausiliari")]
        [InlineData(" - Linea esterni", typeof(LineaEsterni), "linea_esterni")]
        public void EachMenuEntryOpensItsPage(string title, System.Type pageType, string eventId)
        {
            AssertMenuEntryOpens(title, pageType, eventId);
        }

        [Fact]
        public void APdfLinkOnAProductsPageOpensOutsideTheApp()
        {
            Launch();
            TapMenu("Prodotti Nornetix");
            var web = Detail.FindByName<FormsWebView>("VistaWeb");

            // The upper-case ".PDF" ending must still be opened outside the app.
            web.Navigate("https://portale.example/schede/Smalto.PDF");
            // A page that is not a PDF is loaded in the web view and becomes its address.
            web.Navigate("https://portale.example/app-smalti.aspx");

            Assert.Contains("[open] https://portale.example/schede/Smalto.PDF", Output);
            Assert.Equal("https://portale.example/app-smalti.aspx", web.Source);
        }
    }
}
