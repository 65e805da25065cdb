// Stand-in for the Xam.Plugin.Media camera and gallery: both hand back the photo file that the host
// names in PhotoPath, and nothing (a cancelled pick) when it names none.
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        public string PhotoPath { get; set; }

        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Photo());

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options) => Task.FromResult(Photo());

        MediaFile Photo() => PhotoPath == null ? null : new MediaFile(PhotoPath);
    }
}
