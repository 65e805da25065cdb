/*
 * Contract for getting an image's raw bytes from a URL string.
 */
namespace Nornetix.Views
{
    public interface IGetImage
    {
        byte[] GetImage(string url);
    }
}
