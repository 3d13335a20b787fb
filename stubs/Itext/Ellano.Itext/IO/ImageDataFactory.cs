// Stands in for the project's iText 7 signing fork (Ellano.Itext.IO.Image), whose source is not here and
// which no registry serves: only the members the project calls. It holds the image's bytes for PDFsharp.
using System;
using System.IO;
using System.Net.Http;

namespace Ellano.Itext.IO.Image
{
    public class ImageData
    {
        internal ImageData(byte[] bytes)
        {
            Bytes = bytes;
        }

        internal byte[] Bytes { get; }
    }

    public sealed class ImageDataFactory
    {
        public static ImageData Create(string filename) => new ImageData(File.ReadAllBytes(filename));

        public static ImageData Create(Uri url)
        {
            if (url.IsFile) return Create(url.LocalPath);
            using (var client = new HttpClient())
                return new ImageData(client.GetByteArrayAsync(url).GetAwaiter().GetResult());
        }
    }
}
