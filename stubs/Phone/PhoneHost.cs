// Stand-in for a phone running the app: sets up Xamarin.Forms as a platform project would, starts
// the REST API stand-in and points the app at it, keeps a main thread, answers alerts, marks each
// page shown as a renderer would, loads the stream images still shown off the main thread as the
// image loader would, and prints the screen.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix;
using Server;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public static class PhoneHost
    {
        static readonly MainThread mainThread = new MainThread();

        public static ApiServer Server { get; private set; }

        /// <summary>What the app saved with SavePropertiesAsync.</summary>
        public static Dictionary<string, object> SavedProperties => PropertyStore.Saved;

        /// <summary>Sets up the phone and the API once for the run.</summary>
        public static void Start()
        {
            if (Server != null)
                return;
            Device.PlatformServices = new PlatformServices();
            // Loads the app's assembly before DependencyService looks for its [assembly: Dependency].
            _ = typeof(App).Assembly;
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertyStore>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(PhoneHost), Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"[alert] {alert.Title}: {alert.Message}");
                alert.SetResult(true);
            });
            Server = ApiServer.Start();
            AppConfiguration.baseUrl = Server.Url;
        }

        /// <summary>Starts the app as the phone's platform project does.</summary>
        public static App Launch()
        {
            Start();
            SynchronizationContext.SetSynchronizationContext(mainThread);
            mainThread.Run();
            var app = new App();
            app.NavigationProxy.Inner = new ModalNavigation();
            app.DescendantAdded += (sender, e) => Mark(e.Element);
            Show(app.MainPage);
            return app;
        }

        internal static void Show(Element root)
        {
            Mark(root);
            foreach (var element in root.Descendants())
                Mark(element);
        }

        static void Mark(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            if (element is Image image)
                image.PropertyChanged += LoadImage;
        }

        /// <summary>
        /// Loads a new stream source off the main thread once the main thread gets to it, and only if
        /// the image is still shown then, as an image loader does for a renderer still on screen.
        /// </summary>
        static void LoadImage(object sender, PropertyChangedEventArgs e)
        {
            var image = (Image)sender;
            if (e.PropertyName == Image.SourceProperty.PropertyName && image.Source is IStreamImageSource source)
                mainThread.Post(_ =>
                {
                    if (Shown(image))
                        Task.Run(() => source.GetStreamAsync(CancellationToken.None).Result.Dispose());
                }, null);
        }

        static bool Shown(Element element) => element is Application || element?.Parent != null && Shown(element.Parent);

        /// <summary>Lets the main thread run what the app left waiting on it, as a phone's does between taps.</summary>
        public static void RunMainThread() => mainThread.Run();

        /// <summary>The page on top: the last modal page, else the main page.</summary>
        public static Page Screen
        {
            get
            {
                RunMainThread();
                var modals = Application.Current.NavigationProxy.ModalStack;
                return modals.Count > 0 ? modals[modals.Count - 1] : Application.Current.MainPage;
            }
        }

        public static void PrintScreen() => Print(Screen);

        static void Print(Page page)
        {
            switch (page)
            {
                case MasterDetailPage masterDetail:
                    Print(masterDetail.Master);
                    Print(masterDetail.Detail);
                    return;
                case NavigationPage navigation:
                    Print(navigation.CurrentPage);
                    return;
            }
            Console.WriteLine($"== {page.Title} ({page.GetType().Name})");
            foreach (var element in page.Descendants())
                Print(element);
        }

        static void Print(Element element)
        {
            switch (element)
            {
                case Label label:
                    Console.WriteLine($"   {label.Text ?? label.FormattedText?.ToString()}");
                    break;
                case Entry entry:
                    Console.WriteLine($"   [{entry.Placeholder}: {entry.Text}]");
                    break;
                case Button button:
                    Console.WriteLine($"   <{button.Text}>");
                    break;
                case FormsWebView web:
                    Console.WriteLine($"   (web) {web.Source}");
                    break;
                case ListView list:
                    foreach (var cell in list.TemplatedItems)
                        foreach (var row in cell.Descendants())
                            Print(row);
                    break;
            }
        }
    }
}
