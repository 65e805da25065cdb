using System.Net;
using Xamarin.Forms;

[assembly: Dependency(typeof(Nornetix.Views.ImageDownloader))]
namespace Nornetix.Views
{
    /// <summary>
    /// Downloads the bytes of the image at the given URL; a null or empty URL gives no bytes.
    /// </summary>
    public class ImageDownloader : IGetImage
    {
        public byte[] GetImage(string url)
        {
            if (string.IsNullOrEmpty(url))
                return new byte[0];
            using (var client = new WebClient())
            {
                return client.DownloadData(url);
            }
        }
    }
}
