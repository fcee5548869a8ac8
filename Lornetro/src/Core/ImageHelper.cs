using System.IO;
using System.Windows.Media.Imaging;

namespace Lornetro.Core
{
    /// <summary>
    /// Provides helper methods for working with images.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Copies the whole content of a stream into memory and creates a bitmap image from it.
        /// </summary>
        /// <param name="stream">The stream holding the image data.</param>
        /// <returns>The created bitmap image.</returns>
        public static BitmapImage StreamToBitmapImage(Stream stream)
        {
            // Requires a seekable stream, because Length and Position are used. Files beyond int
            // range cannot be read this way.
            var buffer = new byte[stream.Length];
            stream.Position = 0;
            // A single Read call is assumed to fill the buffer; a short read leaves trailing zero
            // bytes.
            stream.Read(buffer, 0, (int)stream.Length);

            // Copying to a MemoryStream makes the image independent of the source stream after
            // return.
            var memoryStream = new MemoryStream(buffer);
            var image = new BitmapImage();
            image.SetSource(memoryStream);
            return image;
        }
    }
}
