using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Phone;
using RestSharp;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Nornetix.Tests
{
    /// <summary>
    /// Each test starts the app as stubs/Phone does, with nothing stored unless it stores it, and
    /// reads what the phone printed.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        static int customers;
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();

        protected AppTest()
        {
            PhoneHost.SavedProperties.Clear();
            Console.SetOut(output);
        }

        public void Dispose() => Console.SetOut(console);

        /// <summary>What the phone printed; Console.Out is synchronized on itself, so this reads it under that lock.</summary>
        protected string Output
        {
            get
            {
                lock (Console.Out)
                    return output.ToString();
            }
        }

        /// <summary>The customer the app saved under "userInfo".</summary>
        protected static userInfo StoredUser =>
            JsonConvert.DeserializeObject<userInfo>((string)PhoneHost.SavedProperties["userInfo"]);

        protected static App Launch() => PhoneHost.Launch();

        /// <summary>The page shown in the detail of the main page.</summary>
        protected static Page Detail => ((NavigationPage)App.MasterDetail.Detail).CurrentPage;

        /// <summary>The page on top of the modal stack, inside its NavigationPage.</summary>
        protected static Page Modal => ((NavigationPage)PhoneHost.Screen).CurrentPage;

        protected static T Find<T>(Element root, Func<T, bool> match) where T : Element =>
            root.Descendants().OfType<T>().Single(match);

        /// <summary>Clicks the button with this text, then lets the main thread finish what the click started.</summary>
        protected static void Click(Element root, string text)
        {
            Find<Button>(root, b => b.Text == text).SendClicked();
            PhoneHost.RunMainThread();
        }

        /// <summary>Runs the action with the app pointed at a port that nothing listens on; gives that port.</summary>
        protected static int WithNoServer(Action action)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            WithServerAt(closedPort, action);
            return closedPort;
        }

        static void WithServerAt(int port, Action action)
        {
            var serverUrl = AppConfiguration.baseUrl;
            AppConfiguration.baseUrl = $"http://127.0.0.1:{port}/";
            try
            {
                action();
            }
            finally
            {
                AppConfiguration.baseUrl = serverUrl;
            }
        }

        /// <summary>
        /// Clicks the button while a server has taken the call and not answered it: the click must
        /// give the main thread back at once, with nothing shown yet. Then the server drops the call
        /// (by itself after two seconds, should the click wait for it) and the main thread goes on.
        /// </summary>
        protected void ClickWhileTheServerIsSilent(Element root, string text)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (new Timer(_ => listener.Stop(), null, 2000, Timeout.Infinite))
            {
                WithServerAt(((IPEndPoint)listener.LocalEndpoint).Port, () => Find<Button>(root, b => b.Text == text).SendClicked());
                Assert.DoesNotContain("[alert]", Output);
                listener.Stop();
            }
            PhoneHost.RunMainThread();
        }

        /// <summary>Taps the row of the main page's menu with this title.</summary>
        protected static void TapMenu(string title)
        {
            var menu = App.MasterDetail.Master.Descendants().OfType<ListView>().Single();
            var items = menu.ItemsSource.Cast<Models.HomeMenuItem>().ToList();
            menu.NotifyRowTapped(items.FindIndex(i => i.Title == title), null);
        }

        /// <summary>Taps a menu row of a new app: its page replaces the detail, logging its event.</summary>
        protected void AssertMenuEntryOpens(string title, Type pageType, string eventId)
        {
            var app = Launch();
            var first = Detail;

            TapMenu(title);

            Assert.Same(app.MainPage, App.MasterDetail);
            Assert.NotSame(first, Detail);
            Assert.IsType(pageType, Detail);
            if (eventId != null)
                Assert.Contains("[event] " + eventId, Output);
        }

        /// <summary>Registers a new customer on the server; returns it with the password it has.</summary>
        protected static userInfo Register()
        {
            var customer = new userInfo { FirstName = "Mario", EMail = $"cliente{++customers}@example.it", Password = "segreta" };
            Post<userRegistrationResponse>("AddCustomer", customer);
            return customer;
        }

        /// <summary>Stores a registered customer as the login stores it.</summary>
        protected static userInfo StoreLoggedInCustomer()
        {
            var customer = Register();
            var login = Post<userloginResponse>("Login", new userLogin { EMail = customer.EMail, Password = customer.Password });
            PhoneHost.SavedProperties["userInfo"] = JsonConvert.SerializeObject(login.Response);
            return login.Response;
        }

        static T Post<T>(string resource, object body) where T : new()
        {
            PhoneHost.Start();
            var request = new RestRequest(resource, Method.POST);
            request.AddParameter("application/json", JsonConvert.SerializeObject(body), ParameterType.RequestBody);
            return new RestClient(AppConfiguration.baseUrl).Execute<T>(request).Data;
        }
    }
}
