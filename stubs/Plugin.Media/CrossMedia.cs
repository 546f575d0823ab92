// Stand-in for Plugin.Media, the camera: it "takes" the picture by copying the image file that the
// setting CYLANO_CAMERA names; without that setting the camera is not available.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }
    public enum CameraDevice { Rear, Front }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool SaveToAlbum { get; set; }
        public int CompressionQuality { get; set; }
        public int CustomPhotoSize { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public int? MaxWidthHeight { get; set; }
        public CameraDevice DefaultCamera { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) => Path = path;
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
        public void Dispose() { }
    }
}

namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        static string Source => Environment.GetEnvironmentVariable("CYLANO_CAMERA");

        public bool IsCameraAvailable => !string.IsNullOrEmpty(Source) && File.Exists(Source);
        public bool IsTakePhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        /// <summary>Copies the camera's picture to a file of its own, in a temporary folder
        /// named by the options' Directory and Name.</summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (!IsCameraAvailable) return Task.FromResult<MediaFile>(null);
            var folder = Path.Combine(Path.GetTempPath(), "CylaNoCamera", options.Directory ?? "");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, options.Name ?? Guid.NewGuid() + ".jpg");
            File.Copy(Source, path, true);
            return Task.FromResult(new MediaFile(path));
        }
    }
}
