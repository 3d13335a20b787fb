// Stands in for the project's iText 7 signing fork (Ellano.Itext.Kernel.Pdf.Canvas.Parser.*), whose
// source is not here and which no registry serves: only the members the project calls. It reads a
// page's content stream (through PDFsharp) and reports each shown string with its start and end
// points in user space.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ellano.Itext.Kernel.Geom;
using Ellano.Itext.Kernel.Pdf.Canvas.Parser.Listener;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;

namespace Ellano.Itext.Kernel.Pdf.Canvas.Parser.Listener
{
    public interface IEventListener
    {
    }

    internal interface ITextListener
    {
        void OnText(TextChunk chunk);
    }

    /// <summary>
    /// iText's FilteredEventListener attaches each listener with event filters and passes on only
    /// the events they accept. This one takes no filters and hands every text chunk to each
    /// attached listener that handles text, in attach order.
    /// </summary>
    public class FilteredEventListener : IEventListener, ITextListener
    {
        public readonly List<IEventListener> delegates = new List<IEventListener>();

        public T AttachEventListener<T>(T eventListener) where T : IEventListener
        {
            delegates.Add(eventListener);
            return eventListener;
        }

        void ITextListener.OnText(TextChunk chunk)
        {
            foreach (var listener in delegates.OfType<ITextListener>()) listener.OnText(chunk);
        }
    }

    public class LocationTextExtractionStrategy : IEventListener, ITextListener
    {
        public readonly List<TextChunk> locationalResult = new List<TextChunk>();

        void ITextListener.OnText(TextChunk chunk) => locationalResult.Add(chunk);
    }

    public class TextChunk
    {
        public readonly string text;
        public readonly ITextChunkLocation location;

        internal TextChunk(string text, ITextChunkLocation location)
        {
            this.text = text;
            this.location = location;
        }
    }

    public interface ITextChunkLocation
    {
        Vector GetStartLocation();

        Vector GetEndLocation();
    }

    public class TextChunkLocationDefaultImp : ITextChunkLocation
    {
        private readonly Vector start, end;

        internal TextChunkLocationDefaultImp(Vector start, Vector end)
        {
            this.start = start;
            this.end = end;
        }

        public Vector GetStartLocation() => start;

        public Vector GetEndLocation() => end;
    }
}

namespace Ellano.Itext.Kernel.Pdf.Canvas.Parser
{
    public class PdfCanvasProcessor
    {
        private readonly IEventListener eventListener;

        public PdfCanvasProcessor(IEventListener eventListener)
        {
            this.eventListener = eventListener;
        }

        public IEventListener GetEventListener() => eventListener;

        /// <summary>
        /// Only text operators and the q, Q and cm graphics state are followed. iText also walks
        /// form XObjects drawn with Do and reports images and paths; here, text inside a form
        /// XObject is never reported and no image or path events are raised.
        /// </summary>
        public void ProcessPageContent(PdfPage page)
        {
            var fonts = page.Page.Resources.Elements.GetDictionary("/Font");
            var state = new State();
            var saved = new Stack<State>();
            double[] lineMatrix = Identity;
            foreach (var op in ContentReader.ReadContent(page.Page).OfType<COperator>())
            {
                var args = op.Operands;
                switch (op.OpCode.Name)
                {
                    case "q": saved.Push(state.Clone()); break;
                    case "Q": if (saved.Count > 0) state = saved.Pop(); break;
                    case "cm": state.Ctm = Multiply(Numbers(args), state.Ctm); break;
                    case "BT": state.Tm = lineMatrix = Identity; break;
                    case "Tf":
                        state.Font = FontInfo.Get(fonts, ((CName)args[0]).Name);
                        state.FontSize = Number(args[1]);
                        break;
                    case "TL": state.Leading = Number(args[0]); break;
                    case "Tc": state.CharSpacing = Number(args[0]); break;
                    case "Tw": state.WordSpacing = Number(args[0]); break;
                    case "Tz": state.Scale = Number(args[0]) / 100; break;
                    case "Ts": state.Rise = Number(args[0]); break;
                    case "Td": state.Tm = lineMatrix = Multiply(Translate(Number(args[0]), Number(args[1])), lineMatrix); break;
                    case "TD":
                        state.Leading = -Number(args[1]);
                        state.Tm = lineMatrix = Multiply(Translate(Number(args[0]), Number(args[1])), lineMatrix);
                        break;
                    case "Tm": state.Tm = lineMatrix = Numbers(args); break;
                    case "T*": state.Tm = lineMatrix = Multiply(Translate(0, -state.Leading), lineMatrix); break;
                    case "Tj": Show(state, (CString)args[0]); break;
                    case "'":
                        state.Tm = lineMatrix = Multiply(Translate(0, -state.Leading), lineMatrix);
                        Show(state, (CString)args[0]);
                        break;
                    case "\"":
                        state.WordSpacing = Number(args[0]);
                        state.CharSpacing = Number(args[1]);
                        state.Tm = lineMatrix = Multiply(Translate(0, -state.Leading), lineMatrix);
                        Show(state, (CString)args[2]);
                        break;
                    case "TJ":
                        foreach (var item in (CArray)args[0])
                        {
                            if (item is CString s) Show(state, s);
                            else state.Tm = Multiply(Translate(-Number(item) / 1000 * state.FontSize * state.Scale, 0), state.Tm);
                        }
                        break;
                }
            }
        }

        private void Show(State state, CString value)
        {
            var font = state.Font ?? FontInfo.Empty;
            var bytes = value.Value.Select(c => (byte)c).ToArray();
            var text = new StringBuilder();
            double advance = 0;
            foreach (var code in font.Codes(bytes))
            {
                var chars = font.ToUnicode(code);
                text.Append(chars);
                advance += (font.Width(code) / 1000 * state.FontSize + state.CharSpacing + (chars == " " ? state.WordSpacing : 0)) * state.Scale;
            }
            var start = Point(0, state.Rise, state);
            var end = Point(advance, state.Rise, state);
            state.Tm = Multiply(Translate(advance, 0), state.Tm);
            (eventListener as ITextListener)?.OnText(new TextChunk(text.ToString(), new TextChunkLocationDefaultImp(start, end)));
        }

        private static Vector Point(double x, double y, State state)
        {
            var m = Multiply(state.Tm, state.Ctm);
            return new Vector((float)(m[0] * x + m[2] * y + m[4]), (float)(m[1] * x + m[3] * y + m[5]), 1);
        }

        private static readonly double[] Identity = { 1, 0, 0, 1, 0, 0 };

        private static double[] Translate(double x, double y) => new double[] { 1, 0, 0, 1, x, y };

        private static double[] Multiply(double[] a, double[] b) => new[]
        {
            a[0] * b[0] + a[1] * b[2], a[0] * b[1] + a[1] * b[3],
            a[2] * b[0] + a[3] * b[2], a[2] * b[1] + a[3] * b[3],
            a[4] * b[0] + a[5] * b[2] + b[4], a[4] * b[1] + a[5] * b[3] + b[5],
        };

        private static double Number(CObject value) => value switch
        {
            CInteger i => i.Value,
            CReal r => r.Value,
            _ => 0,
        };

        private static double[] Numbers(CSequence args) => args.Take(6).Select(Number).ToArray();

        private sealed class State
        {
            internal double[] Ctm = Identity, Tm = Identity;
            internal FontInfo Font;
            internal double FontSize = 1, Leading, CharSpacing, WordSpacing, Scale = 1, Rise;

            internal State Clone() => (State)MemberwiseClone();
        }

        /// <summary>Decoding and widths of one font: ToUnicode map, simple /Widths or CID /W.</summary>
        private sealed class FontInfo
        {
            internal static readonly FontInfo Empty = new FontInfo();
            private readonly Dictionary<int, string> unicode = new Dictionary<int, string>();
            private readonly Dictionary<int, double> widths = new Dictionary<int, double>();
            private bool twoBytes;
            /// <summary>
            /// Codes missing from /Widths or /W fall back to defaultWidth, which is 500 for simple
            /// fonts. A standard font with no /Widths array therefore gets 500 for every glyph,
            /// where iText uses the font's built-in metrics.
            /// </summary>
            private double defaultWidth = 500;

            internal static FontInfo Get(PdfDictionary fonts, string name)
            {
                var font = fonts?.Elements.GetDictionary(name);
                var info = new FontInfo();
                if (font == null) return info;
                info.twoBytes = font.Elements.GetName("/Subtype") == "/Type0";
                var toUnicode = font.Elements.GetDictionary("/ToUnicode");
                if (toUnicode?.Stream != null) info.ReadCMap(Encoding.ASCII.GetString(toUnicode.Stream.UnfilteredValue));
                if (info.twoBytes)
                {
                    var cidFont = font.Elements.GetArray("/DescendantFonts")?.Elements.GetDictionary(0);
                    info.defaultWidth = cidFont?.Elements.GetInteger("/DW") is int dw && dw > 0 ? dw : 1000;
                    var w = cidFont?.Elements.GetArray("/W");
                    for (int i = 0; w != null && i < w.Elements.Count;)
                    {
                        var first = w.Elements.GetInteger(i);
                        if (w.Elements.GetArray(i + 1) is PdfArray list)
                        {
                            for (int k = 0; k < list.Elements.Count; k++) info.widths[first + k] = list.Elements.GetReal(k);
                            i += 2;
                        }
                        else
                        {
                            for (int c = first; c <= w.Elements.GetInteger(i + 1); c++) info.widths[c] = w.Elements.GetReal(i + 2);
                            i += 3;
                        }
                    }
                }
                else
                {
                    var firstChar = font.Elements.GetInteger("/FirstChar");
                    var simple = font.Elements.GetArray("/Widths");
                    for (int k = 0; simple != null && k < simple.Elements.Count; k++) info.widths[firstChar + k] = simple.Elements.GetReal(k);
                }
                return info;
            }

            private void ReadCMap(string cmap)
            {
                foreach (Match block in Regex.Matches(cmap, @"beginbfchar(.*?)endbfchar", RegexOptions.Singleline))
                    foreach (Match pair in Regex.Matches(block.Groups[1].Value, @"<([0-9A-Fa-f]+)>\s*<([0-9A-Fa-f]+)>"))
                        unicode[Hex(pair.Groups[1].Value)] = Utf16(pair.Groups[2].Value);
                foreach (Match block in Regex.Matches(cmap, @"beginbfrange(.*?)endbfrange", RegexOptions.Singleline))
                    foreach (Match range in Regex.Matches(block.Groups[1].Value, @"<([0-9A-Fa-f]+)>\s*<([0-9A-Fa-f]+)>\s*(<[0-9A-Fa-f]+>|\[[^\]]*\])"))
                    {
                        int low = Hex(range.Groups[1].Value), high = Hex(range.Groups[2].Value);
                        var target = range.Groups[3].Value;
                        if (target.StartsWith("["))
                        {
                            var items = Regex.Matches(target, @"<([0-9A-Fa-f]+)>");
                            for (int c = low; c <= high && c - low < items.Count; c++) unicode[c] = Utf16(items[c - low].Groups[1].Value);
                        }
                        else
                        {
                            var first = Hex(target.Trim('<', '>'));
                            for (int c = low; c <= high; c++) unicode[c] = char.ConvertFromUtf32(first + c - low);
                        }
                    }
            }

            private static int Hex(string value) => int.Parse(value, NumberStyles.HexNumber);

            private static string Utf16(string hex) => Encoding.BigEndianUnicode.GetString(Convert.FromHexString(hex.Length % 4 == 0 ? hex : hex.PadLeft(hex.Length + 4 - hex.Length % 4, '0')));

            internal IEnumerable<int> Codes(byte[] bytes)
            {
                if (!twoBytes) return bytes.Select(b => (int)b);
                return Enumerable.Range(0, bytes.Length / 2).Select(i => bytes[2 * i] << 8 | bytes[2 * i + 1]);
            }

            /// <summary>
            /// A code with no ToUnicode entry gives the empty string in a Type0 font and its
            /// Latin-1 character in a simple font. iText instead decodes a simple font through its
            /// /Encoding and /Differences.
            /// </summary>
            internal string ToUnicode(int code) => unicode.TryGetValue(code, out var s) ? s : twoBytes ? string.Empty : Encoding.Latin1.GetString(new[] { (byte)code });

            internal double Width(int code) => widths.TryGetValue(code, out var w) ? w : defaultWidth;
        }
    }
}
