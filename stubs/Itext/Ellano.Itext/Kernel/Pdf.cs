// Stands in for the project's iText 7 signing fork (Ellano.Itext.Kernel.*), whose source is not here
// and which no registry serves: only the members the project calls. Documents are read with PDFsharp.
using System;
using System.IO;
using PdfSharp.Pdf.IO;

namespace Ellano.Itext.Kernel.Geom
{
    public class Rectangle
    {
        internal readonly float X, Y, Width, Height;

        public Rectangle(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public class Vector
    {
        public readonly float[] vals;

        public Vector(float x, float y, float z)
        {
            vals = new[] { x, y, z };
        }
    }
}

namespace Ellano.Itext.Kernel.Pdf
{
    public class PdfReader
    {
        /// <summary>The file is read at once, so the reader holds no handle on it.</summary>
        public PdfReader(string filename)
        {
            Bytes = File.ReadAllBytes(filename);
        }

        internal byte[] Bytes { get; }
    }

    public class StampingProperties
    {
    }

    public class PdfDocument : IDisposable
    {
        private readonly PdfSharp.Pdf.PdfDocument document;

        public PdfDocument(PdfReader reader)
        {
            document = PdfSharp.Pdf.IO.PdfReader.Open(new MemoryStream(reader.Bytes), PdfDocumentOpenMode.Import);
        }

        public int GetNumberOfPages() => document.PageCount;

        /// <summary>Pages are numbered from 1.</summary>
        public PdfPage GetPage(int pageNum) => new PdfPage(document.Pages[pageNum - 1]);

        public void Dispose()
        {
            document.Dispose();
        }
    }

    public class PdfPage
    {
        internal PdfPage(PdfSharp.Pdf.PdfPage page)
        {
            Page = page;
        }

        internal PdfSharp.Pdf.PdfPage Page { get; }
    }
}
