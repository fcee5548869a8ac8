/*
 * Stores images in the application's isolated storage under a file name made by appending .jpg to
 * the given name. Saving re-encodes any BitmapSource as a full-size JPEG, loading returns null
 * when the file is absent, and deleting ignores a missing file. Each call opens the user store and
 * disposes it before returning.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;

namespace Lornetro.Services
{
    /// <summary>
    /// Provides helper methods for storing data to Isolated Storage.
    /// </summary>
    public static class StorageHelper
    {
        public static string GetBitmapFileName(string name)
        {
            // For example, the name "cover" maps to "cover.jpg"; all three operations use this
            // mapping, so they agree on the file.
            return name + ".jpg";
        }

        public static void DeleteBitmapFile(string name)
        {
            using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                var fileName = GetBitmapFileName(name);
                if (storage.FileExists(fileName))
                {
                    storage.DeleteFile(fileName);
                }
            }
        }

        public static void SaveBitmapFile(string name, BitmapSource bitmap)
        {
            // WriteableBitmap supplies SaveJpeg and the pixel size used below.
            var writeableBitmap = new WriteableBitmap(bitmap);

            using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // CreateFile replaces any existing file of the same name.
                using (var stream = storage.CreateFile(GetBitmapFileName(name)))
                {
                    // The arguments are width, height, orientation 0 and quality 100.
                    writeableBitmap.SaveJpeg(stream, writeableBitmap.PixelWidth, writeableBitmap.PixelHeight, 0, 100);
                }
            }
        }

        public static BitmapImage LoadBitmapFile(string name)
        {
            using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                var fileName = GetBitmapFileName(name);
                if (!storage.FileExists(fileName))
                {
                    return null;
                }

                using (var stream = storage.OpenFile(fileName, FileMode.Open))
                {
                    var image = new BitmapImage();
                    // The image takes its data from the stream before the stream and store are
                    // disposed on return.
                    image.SetSource(stream);
                    return image;
                }
            }
        }
    }
}
