/*
 * Tests startup routing: each case arranges what the phone host has stored, calls Launch, and
 * checks which root and detail pages the app shows.
 */
using Nornetix.Views;
using Phone;
using Xamarin.Forms;
using Xunit;

namespace Nornetix.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void WithNoStoredUserOpensTheLoginPage()
        {
            var app = Launch();

            Assert.IsType<MainPageNonLogged>(app.MainPage);
            // The root must be the very instance App.MasterDetail refers to, not just a page of
            // the same type.
            Assert.Same(app.MainPage, App.MasterDetail);
            Assert.IsType<LoginPage>(Detail);
        }

        [Fact]
        public void WithAStoredUserWithoutKeyOpensTheLoginPage()
        {
            PhoneHost.SavedProperties["userInfo"] = "{\"HashKey\":\"\"}";

            Assert.IsType<MainPageNonLogged>(Launch().MainPage);
        }

        [Fact]
        public void WithAStoredCustomerOpensTheHomePageAndRegistersTheDevice()
        {
            // The customer is stored before Launch, since startup picks its page from what is
            // stored at that moment.
            var customer = StoreLoggedInCustomer();

            var app = Launch();

            Assert.IsType<MainPage>(app.MainPage);
            Assert.Same(app.MainPage, App.MasterDetail);
            Assert.IsType<HomePage>(Detail);
            // Registration counts only if the server holds a device whose HashKey equals the
            // stored customer's.
            Assert.Contains(PhoneHost.Server.Devices, d => (string)d["HashKey"] == customer.HashKey);
            // The output must also record the mainpage event.
            Assert.Contains("[event] mainpage", Output);
        }
    }
}
