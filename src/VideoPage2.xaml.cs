using Xamarin.Forms;

namespace Nornetix.Views
{
    /// <summary>
    /// The video page of the logged-in menu, under the menu's navigation bar.
    /// </summary>
    public partial class VideoPage2 : ContentPage
    {
        public VideoPage2()
        {
            InitializeComponent();
        }
    }
}
