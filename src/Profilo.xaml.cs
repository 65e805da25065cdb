/*
 * Page that builds its XAML layout, then fetches an event tracker from the dependency service and
 * sends a "profilo" event.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nornetix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profilo : ContentPage
    {
        /// <summary>
        /// Static, so every Profilo instance shares it; each new page reassigns it.
        /// </summary>
        private static IEventTracker eventTracker;
        public Profilo()
        {
            InitializeComponent();
            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("profilo");
        }
    }
}
