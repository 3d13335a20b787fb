// Stands in for iText pdfHTML (iText.Html2pdf), which no registry here serves: only the members the
// project calls. The HTML is laid out as headings, paragraphs, list items and bordered tables, and
// drawn with PDFsharp.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using iText.Kernel.Pdf;
using iText.Layout.Font;
using PdfSharp.Drawing;

namespace iText.Html2pdf
{
    public class ConverterProperties
    {
        internal FontProvider FontProvider { get; private set; }

        public ConverterProperties SetFontProvider(FontProvider fontProvider)
        {
            FontProvider = fontProvider;
            return this;
        }
    }

    public class HtmlConverter
    {
        /// <summary>Lays the HTML out on pages of the document's default size, then closes the document.</summary>
        public static void ConvertToPdf(string html, PdfDocument pdfDocument, ConverterProperties converterProperties)
        {
            StubFontResolver.Ensure();
            var family = converterProperties?.FontProvider?.FamilyName ?? StubFontResolver.DefaultFamily;
            var size = pdfDocument.DefaultPageSize;
            new HtmlLayout(pdfDocument.Document, size.Width, size.Height, family).Draw(HtmlLayout.Parse(html ?? string.Empty));
            pdfDocument.Close();
        }
    }

    internal sealed class HtmlLayout
    {
        private const double Margin = 36, BodySize = 10, CellSize = 9, Padding = 3;
        /// <summary>
        /// Only tag names are read: attributes and CSS are dropped, and inline tags such as b, a or
        /// img add nothing, so the stub renders no styles, links, images or inline bold, unlike
        /// pdfHTML, which applies CSS and draws images.
        /// </summary>
        private static readonly Regex Token = new Regex(@"<!--.*?-->|<![^>]*>|<(/?)([a-zA-Z][a-zA-Z0-9]*)[^>]*>|[^<]+|<", RegexOptions.Singleline);
        private static readonly HashSet<string> Skipped = new HashSet<string> { "head", "style", "script", "title" };
        private static readonly HashSet<string> Blocks = new HashSet<string> { "p", "div", "br", "hr", "li", "ul", "ol", "section", "article", "header", "footer", "blockquote", "pre", "body", "html", "h1", "h2", "h3", "h4", "h5", "h6", "table", "caption" };
        private static readonly Dictionary<string, double> Headings = new Dictionary<string, double> { ["h1"] = 20, ["h2"] = 16, ["h3"] = 14, ["h4"] = 12, ["h5"] = 11, ["h6"] = 10 };

        private readonly PdfSharp.Pdf.PdfDocument document;
        private readonly double width, height;
        private readonly string family;
        private XGraphics gfx;
        private double y;

        internal HtmlLayout(PdfSharp.Pdf.PdfDocument document, double width, double height, string family)
        {
            this.document = document;
            this.width = width;
            this.height = height;
            this.family = family;
        }

        internal class Block
        {
            internal readonly StringBuilder Text = new StringBuilder();
            internal double Size = BodySize;
            internal bool Bold;
            internal List<List<Block>> Rows;
        }

        internal static List<Block> Parse(string html)
        {
            var blocks = new List<Block>();
            Block paragraph = null, table = null, cell = null;
            string skipping = null;
            int tableDepth = 0;
            foreach (Match m in Token.Matches(html))
            {
                var tag = m.Groups[2].Success ? m.Groups[2].Value.ToLowerInvariant() : null;
                var end = m.Groups[1].Value == "/";
                if (skipping != null)
                {
                    if (end && tag == skipping) skipping = null;
                    continue;
                }
                if (tag == null)
                {
                    if (m.Value.StartsWith("<!", StringComparison.Ordinal)) continue;
                    var text = WebUtility.HtmlDecode(m.Value);
                    if (tableDepth > 0)
                    {
                        if (cell == null) cell = AddCell(table, false);
                        cell.Text.Append(text);
                    }
                    else
                    {
                        if (paragraph == null) blocks.Add(paragraph = new Block());
                        paragraph.Text.Append(text);
                    }
                    continue;
                }
                if (Skipped.Contains(tag) && !end && !m.Value.EndsWith("/>", StringComparison.Ordinal))
                {
                    skipping = tag;
                    continue;
                }
                if (tag == "table")
                {
                    tableDepth += end ? -1 : 1;
                    if (tableDepth < 0) tableDepth = 0;
                    if (!end && tableDepth == 1) blocks.Add(table = new Block { Rows = new List<List<Block>>() });
                    if (tableDepth == 0) table = cell = null;
                    paragraph = null;
                    continue;
                }
                if (tableDepth > 0)
                {
                    // Rows and cells of a nested table are not laid out as a table here; their
                    // text runs into the enclosing cell, unlike pdfHTML, which draws nested
                    // tables.
                    if (tableDepth == 1 && !end && tag == "tr") { table.Rows.Add(new List<Block>()); cell = null; }
                    else if (tableDepth == 1 && !end && (tag == "td" || tag == "th")) cell = AddCell(table, tag == "th");
                    else if (cell != null && (Blocks.Contains(tag) || tag == "td" || tag == "th" || tag == "tr")) cell.Text.Append(' ');
                    continue;
                }
                if (Blocks.Contains(tag))
                {
                    paragraph = null;
                    if (!end && (Headings.ContainsKey(tag) || tag == "li"))
                    {
                        blocks.Add(paragraph = new Block());
                        if (Headings.TryGetValue(tag, out var size)) { paragraph.Size = size; paragraph.Bold = true; }
                        else paragraph.Text.Append("- ");
                    }
                }
            }
            return blocks;
        }

        private static Block AddCell(Block table, bool header)
        {
            if (table.Rows.Count == 0) table.Rows.Add(new List<Block>());
            var cell = new Block { Size = CellSize, Bold = header };
            table.Rows[table.Rows.Count - 1].Add(cell);
            return cell;
        }

        internal void Draw(List<Block> blocks)
        {
            NewPage();
            foreach (var block in blocks)
            {
                if (block.Rows != null) DrawTable(block);
                else DrawParagraph(block);
            }
            gfx.Dispose();
        }

        private void NewPage()
        {
            gfx?.Dispose();
            var page = document.AddPage();
            page.Width = XUnit.FromPoint(width);
            page.Height = XUnit.FromPoint(height);
            gfx = XGraphics.FromPdfPage(page);
            y = Margin;
        }

        private XFont Font(Block block) => new XFont(family, block.Size, block.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);

        private void DrawParagraph(Block block)
        {
            var text = Collapse(block.Text.ToString());
            if (text.Length == 0 || text == "-") return;
            var font = Font(block);
            var lineHeight = block.Size * 1.3;
            foreach (var line in Wrap(text, font, width - 2 * Margin))
            {
                if (y + lineHeight > height - Margin) NewPage();
                gfx.DrawString(line, font, XBrushes.Black, Margin, y + block.Size);
                y += lineHeight;
            }
            y += block.Size * 0.5;
        }

        private void DrawTable(Block table)
        {
            // Every column gets the same width and colspan or rowspan is not read, whereas pdfHTML
            // sizes table columns from their content and honours spans.
            var columns = Math.Max(1, table.Rows.Max(r => (int?)r.Count) ?? 1);
            var columnWidth = (width - 2 * Margin) / columns;
            var pen = new XPen(XColors.Black, 0.5);
            foreach (var row in table.Rows.Where(r => r.Count > 0))
            {
                var lines = row.Select(c => Wrap(Collapse(c.Text.ToString()), Font(c), columnWidth - 2 * Padding)).ToList();
                var rowHeight = lines.Max(l => Math.Max(1, l.Count)) * CellSize * 1.3 + 2 * Padding;
                if (y + rowHeight > height - Margin) NewPage();
                for (int i = 0; i < row.Count; i++)
                {
                    var x = Margin + i * columnWidth;
                    gfx.DrawRectangle(pen, x, y, columnWidth, rowHeight);
                    for (int l = 0; l < lines[i].Count; l++)
                        gfx.DrawString(lines[i][l], Font(row[i]), XBrushes.Black, x + Padding, y + Padding + CellSize + l * CellSize * 1.3);
                }
                y += rowHeight;
            }
            y += BodySize * 0.5;
        }

        private static string Collapse(string text) => Regex.Replace(text.Replace('\u00A0', ' '), @"\s+", " ").Trim();

        private List<string> Wrap(string text, XFont font, double maxWidth)
        {
            var lines = new List<string>();
            var line = string.Empty;
            foreach (var word in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                var candidate = line.Length == 0 ? word : line + " " + word;
                if (gfx.MeasureString(candidate, font).Width <= maxWidth) { line = candidate; continue; }
                if (line.Length > 0) lines.Add(line);
                line = word;
                // A word wider than the line is broken where it overflows.
                while (line.Length > 1 && gfx.MeasureString(line, font).Width > maxWidth)
                {
                    var cut = line.Length - 1;
                    while (cut > 1 && gfx.MeasureString(line.Substring(0, cut), font).Width > maxWidth) cut--;
                    lines.Add(line.Substring(0, cut));
                    line = line.Substring(cut);
                }
            }
            if (line.Length > 0) lines.Add(line);
            return lines;
        }
    }
}
