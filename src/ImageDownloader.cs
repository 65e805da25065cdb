using System.Net;
using Xamarin.Forms;

[assembly: Dependency(typeof(Nornetix.Views.ImageDownloader))]
namespace Nornetix.Views
{
    /// <summary>
    /// Downloads the bytes of the image at the given URL.
    /// </summary>
    public class ImageDownloader : IGetImage
    {
        public byte[] GetImage(string url)
        {
            using (var client = new WebClient())
            {
                return client.DownloadData(url);
            }
        }
    }
}
