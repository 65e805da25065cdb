// Stand-in for Plugin.Media.Abstractions: the photo file handed back, and the options getphoto sets.
using System.IO;

namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        readonly string path;

        public MediaFile(string path)
        {
            this.path = path;
        }

        public Stream GetStream() => File.OpenRead(path);
    }

    public enum PhotoSize
    {
        MaxWidthHeight
    }

    /// <summary>
    /// Only Front exists, so an unset DefaultCamera is Front; the plugin's enum starts with Rear.
    /// </summary>
    public enum CameraDevice
    {
        Front
    }

    public class StoreCameraMediaOptions
    {
        public bool SaveToAlbum { get; set; }

        public int CompressionQuality { get; set; }

        public int CustomPhotoSize { get; set; }

        public PhotoSize PhotoSize { get; set; }

        public int MaxWidthHeight { get; set; }

        public CameraDevice DefaultCamera { get; set; }
    }

    public class PickMediaOptions
    {
        public bool SaveMetaData { get; set; }

        public PhotoSize PhotoSize { get; set; }

        public int MaxWidthHeight { get; set; }

        public int CompressionQuality { get; set; }

        public int CustomPhotoSize { get; set; }
    }
}
