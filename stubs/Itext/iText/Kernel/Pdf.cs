// Stands in for iText 7 (iText.Kernel.Pdf, iText.Kernel.Geom), which no registry here serves: only the
// members the project calls. The document is written with PDFsharp.
using System;
using System.IO;

namespace iText.Kernel.Geom
{
    public class PageSize
    {
        public static readonly PageSize A1 = new PageSize(1684, 2384);
        public static readonly PageSize A2 = new PageSize(1191, 1684);
        public static readonly PageSize A3 = new PageSize(842, 1191);
        public static readonly PageSize A4 = new PageSize(595, 842);

        internal PageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        internal float Width { get; }

        internal float Height { get; }
    }
}

namespace iText.Kernel.Pdf
{
    using iText.Kernel.Geom;

    public class PdfWriter : IDisposable
    {
        internal Stream Stream { get; private set; }

        public PdfWriter(Stream os)
        {
            Stream = os;
        }

        /// <summary>Closes the underlying stream, as iText's writer does.</summary>
        public void Dispose()
        {
            if (Stream == null) return;
            Stream.Flush();
            Stream.Dispose();
            Stream = null;
        }
    }

    public class PdfDocument : IDisposable
    {
        private readonly PdfWriter writer;
        private bool closed;

        public PdfDocument(PdfWriter writer)
        {
            this.writer = writer;
        }

        internal PdfSharp.Pdf.PdfDocument Document { get; } = new PdfSharp.Pdf.PdfDocument();

        internal PageSize DefaultPageSize { get; private set; } = PageSize.A4;

        public void SetDefaultPageSize(PageSize pageSize)
        {
            DefaultPageSize = pageSize;
        }

        /// <summary>Writes the document to the writer's stream and closes it; later calls do nothing.</summary>
        public void Close()
        {
            if (closed) return;
            closed = true;
            if (Document.PageCount == 0)
                throw new InvalidOperationException("Document has no pages.");
            Document.Save(writer.Stream, false);
            writer.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
