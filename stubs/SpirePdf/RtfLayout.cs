// Part of the Spire.PDF stand-in: reads the text of an RTF document (runs with bold, italic, underline, size, a fixed-pitch
// font, paragraph alignment, line and page breaks, tabs and table rows) and lays it onto pages with iTextSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Spire.Pdf.Graphics;

namespace Spire.Pdf
{
    internal static class RtfLayout
    {
        const string FontDir = "/usr/share/fonts/truetype/dejavu/";

        /// <summary>Makes a PDF of pages of the given size and margins holding the RTF's text (an empty page for null).</summary>
        internal static byte[] Render(string rtf, Rectangle size, PdfMargins margins)
        {
            using (var ms = new MemoryStream())
            {
                var doc = new Document(new Rectangle(size.Width, size.Height), margins.Left, margins.Right, margins.Top, margins.Bottom);
                var writer = PdfWriter.GetInstance(doc, ms);
                doc.Open();
                writer.PageEmpty = false;
                if (rtf != null)
                    new Reader(doc, size.Width - margins.Left - margins.Right).Read(rtf);
                doc.Close();
                return ms.ToArray();
            }
        }

        struct CharState
        {
            public bool Bold, Italic, Underline, Fixed, Skip;
            public float Size;
            public int Align;
            public bool InTable;
            public int UcSkip;
        }

        sealed class Reader
        {
            /// <summary>
            /// Groups opened by these words are dropped whole, so pictures, colours, headers,
            /// footers, footnotes and annotations never reach the page, although the RTF format
            /// defines them as drawn content or formatting.
            /// </summary>
            static readonly HashSet<string> SkippedDestinations = new HashSet<string>
            {
                "colortbl", "stylesheet", "info", "pict", "header", "headerl", "headerr", "headerf", "footer", "footerl",
                "footerr", "footerf", "listtable", "listoverridetable", "rsidtbl", "generator", "xmlnstbl", "themedata",
                "colorschememapping", "latentstyles", "datastore", "object", "fldinst", "filetbl", "revtbl", "pn",
                "footnote", "annotation", "bkmkstart", "bkmkend", "txe", "xe", "tc", "field0", "nonshppict", "shpinst"
            };

            readonly Document _doc;
            readonly float _width;
            readonly Dictionary<int, string> _fonts = new Dictionary<int, string>();
            readonly Dictionary<string, BaseFont> _baseFonts = new Dictionary<string, BaseFont>();
            readonly List<Chunk> _runs = new List<Chunk>();
            readonly StringBuilder _text = new StringBuilder();
            readonly List<Phrase> _cells = new List<Phrase>();
            readonly List<float> _cellRights = new List<float>();
            PdfPTable _table;
            Phrase _cell = new Phrase();
            Encoding _codePage = Encoding.GetEncoding(1252);
            CharState _state;
            CharState _runState;
            bool _inFontTable;
            int _fontNumber;
            int _pendingSkip;
            bool _rowBorders;

            public Reader(Document doc, float width)
            {
                _doc = doc;
                _width = width;
                _state.Size = 12f;
                _state.UcSkip = 1;
            }

            public void Read(string rtf)
            {
                var stack = new Stack<CharState>();
                var fontTableDepth = new Stack<bool>();
                int i = 0;
                while (i < rtf.Length)
                {
                    char c = rtf[i];
                    if (c == '{')
                    {
                        stack.Push(_state);
                        fontTableDepth.Push(_inFontTable);
                        i++;
                        if (i + 1 < rtf.Length && rtf[i] == '\\' && rtf[i + 1] == '*')
                        {
                            _state.Skip = true;
                            i += 2;
                        }
                    }
                    else if (c == '}')
                    {
                        if (_inFontTable && _text.Length > 0 && !_state.Skip)
                            TakeFontName();
                        if (stack.Count > 0)
                        {
                            if (!stack.Peek().Skip && !_state.Skip && !_inFontTable)
                                FlushRun();
                            _state = stack.Pop();
                            _inFontTable = fontTableDepth.Pop();
                        }
                        i++;
                    }
                    else if (c == '\\')
                        i = ControlWord(rtf, i + 1);
                    else
                    {
                        if (c != '\r' && c != '\n')
                            AddText(c.ToString());
                        i++;
                    }
                }
                if (_text.Length > 0 || _runs.Count > 0)
                    EndParagraph(false);
                FlushTable();
            }

            int ControlWord(string rtf, int i)
            {
                if (i >= rtf.Length)
                    return i;
                char c = rtf[i];
                if (!char.IsLetter(c))
                {
                    switch (c)
                    {
                        case '\'':
                            if (i + 2 < rtf.Length)
                            {
                                byte b = Convert.ToByte(rtf.Substring(i + 1, 2), 16);
                                AddText(_codePage.GetString(new[] { b }));
                            }
                            return i + 3;
                        case '~': AddText("\u00a0"); break;
                        case '_': AddText("-"); break;
                        case '\\': case '{': case '}': AddText(c.ToString()); break;
                        case '\r': case '\n': if (!_state.Skip) ParagraphEnd(); break;
                    }
                    return i + 1;
                }
                int start = i;
                while (i < rtf.Length && char.IsLetter(rtf[i]))
                    i++;
                string word = rtf.Substring(start, i - start);
                int numStart = i;
                if (i < rtf.Length && rtf[i] == '-')
                    i++;
                while (i < rtf.Length && char.IsDigit(rtf[i]))
                    i++;
                bool hasParam = i > numStart && rtf[i - 1] != '-';
                int param = hasParam && int.TryParse(rtf.Substring(numStart, i - numStart), out int p) ? p : 0;
                if (i < rtf.Length && rtf[i] == ' ')
                    i++;
                Apply(word, hasParam, param);
                return i;
            }

            void Apply(string word, bool hasParam, int param)
            {
                if (SkippedDestinations.Contains(word))
                {
                    _state.Skip = true;
                    return;
                }
                if (word == "fonttbl")
                {
                    _inFontTable = true;
                    return;
                }
                if (_state.Skip)
                    return;
                if (_inFontTable)
                {
                    if (word == "f")
                        _fontNumber = param;
                    else if (word == "fmodern" && !_fonts.ContainsKey(_fontNumber))
                        _fonts[_fontNumber] = "modern";
                    return;
                }
                bool on = !hasParam || param != 0;
                switch (word)
                {
                    case "ansicpg":
                        try { _codePage = Encoding.GetEncoding(param); } catch (Exception) { }
                        break;
                    case "par": ParagraphEnd(); break;
                    case "line": AddText("\n"); break;
                    // The RTF format moves \tab to the next tab stop; here it is always four
                    // spaces, so tabbed columns do not line up.
                    case "tab": AddText("    "); break;
                    case "page": EndParagraph(false); FlushTable(); _doc.NewPage(); break;
                    case "pard": _state.Align = Element.ALIGN_LEFT; _state.InTable = false; break;
                    case "plain": _state.Bold = _state.Italic = _state.Underline = false; _state.Size = 12f; break;
                    case "b": _state.Bold = on; break;
                    case "i": _state.Italic = on; break;
                    case "ul": _state.Underline = on; break;
                    case "ulnone": _state.Underline = false; break;
                    case "fs": if (param > 0) _state.Size = param / 2f; break;
                    case "f": _state.Fixed = _fonts.TryGetValue(param, out string name) && IsFixed(name); break;
                    case "ql": _state.Align = Element.ALIGN_LEFT; break;
                    case "qc": _state.Align = Element.ALIGN_CENTER; break;
                    case "qr": _state.Align = Element.ALIGN_RIGHT; break;
                    case "qj": _state.Align = Element.ALIGN_JUSTIFIED; break;
                    case "intbl": _state.InTable = true; break;
                    case "uc": _state.UcSkip = param; break;
                    case "u":
                        AddText(((char)(param < 0 ? param + 65536 : param)).ToString());
                        _pendingSkip = _state.UcSkip;
                        return;
                    case "emdash": AddText("\u2014"); break;
                    case "endash": AddText("\u2013"); break;
                    case "bullet": AddText("\u2022"); break;
                    case "lquote": AddText("\u2018"); break;
                    case "rquote": AddText("\u2019"); break;
                    case "ldblquote": AddText("\u201c"); break;
                    case "rdblquote": AddText("\u201d"); break;
                    case "trowd": _cellRights.Clear(); _rowBorders = false; break;
                    case "cellx": _cellRights.Add(param / 20f); break;
                    case "clbrdrt": case "clbrdrb": case "clbrdrl": case "clbrdrr": _rowBorders = true; break;
                    case "cell": EndParagraph(true); _cells.Add(_cell); _cell = new Phrase(); break;
                    case "row": EndRow(); break;
                }
            }

            static bool IsFixed(string fontName)
            {
                return fontName == "modern" || fontName.IndexOf("Courier", StringComparison.OrdinalIgnoreCase) >= 0
                    || fontName.IndexOf("Mono", StringComparison.OrdinalIgnoreCase) >= 0 || fontName.IndexOf("Consolas", StringComparison.OrdinalIgnoreCase) >= 0;
            }

            void TakeFontName()
            {
                string name = _text.ToString().Trim().TrimEnd(';').Trim();
                _text.Clear();
                // A font marked \fmodern (fixed pitch) keeps that mark in place of its name.
                if (!_fonts.ContainsKey(_fontNumber))
                    _fonts[_fontNumber] = name;
            }

            void AddText(string text)
            {
                if (_state.Skip)
                    return;
                if (_pendingSkip > 0)
                {
                    _pendingSkip--;
                    return;
                }
                if (_inFontTable)
                {
                    _text.Append(text);
                    if (text == ";")
                        TakeFontName();
                    return;
                }
                if (_text.Length > 0 && !Same(_runState, _state))
                    FlushRun();
                _runState = _state;
                _text.Append(text);
            }

            static bool Same(CharState a, CharState b)
            {
                return a.Bold == b.Bold && a.Italic == b.Italic && a.Underline == b.Underline && a.Fixed == b.Fixed && a.Size == b.Size;
            }

            void FlushRun()
            {
                if (_text.Length == 0)
                    return;
                _runs.Add(new Chunk(_text.ToString(), FontFor(_runState)));
                _text.Clear();
            }

            Font FontFor(CharState s)
            {
                // Every run is set in DejaVu Sans or DejaVu Sans Mono, or in Helvetica or Courier
                // when that file is absent. The font table only decides whether a run is fixed
                // pitch, so the faces an RTF document names are not used.
                string file = (s.Fixed ? "DejaVuSansMono" : "DejaVuSans") + (s.Bold && s.Italic ? "-BoldOblique" : s.Bold ? "-Bold" : s.Italic ? "-Oblique" : "");
                if (!_baseFonts.TryGetValue(file, out BaseFont bf))
                {
                    string path = FontDir + file + ".ttf";
                    bf = File.Exists(path)
                        ? BaseFont.CreateFont(path, BaseFont.IDENTITY_H, BaseFont.EMBEDDED)
                        : BaseFont.CreateFont(s.Fixed ? BaseFont.COURIER : BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                    _baseFonts[file] = bf;
                }
                int style = (s.Underline ? Font.UNDERLINE : 0) | (bf.FontType == BaseFont.FONT_TYPE_TT || bf.FontType == BaseFont.FONT_TYPE_TTUNI ? 0
                    : (s.Bold ? Font.BOLD : 0) | (s.Italic ? Font.ITALIC : 0));
                return new Font(bf, s.Size, style);
            }

            void ParagraphEnd()
            {
                EndParagraph(_state.InTable);
            }

            /// <summary>Ends the paragraph: into the open table cell when inTable, else onto the page.</summary>
            void EndParagraph(bool inTable)
            {
                FlushRun();
                if (inTable)
                {
                    if (_cell.Count > 0)
                        _cell.Add(Chunk.Newline);
                    foreach (Chunk run in _runs)
                        _cell.Add(run);
                    _runs.Clear();
                    return;
                }
                FlushTable();
                float size = _runs.Count == 0 ? _state.Size : _runs.Max(r => r.Font.Size);
                var paragraph = new Paragraph(size * 1.2f) { Alignment = _state.Align };
                if (_runs.Count == 0)
                    paragraph.Add(new Chunk(" ", FontFor(_state)));
                foreach (Chunk run in _runs)
                    paragraph.Add(run);
                _runs.Clear();
                _doc.Add(paragraph);
            }

            void EndRow()
            {
                if (_cells.Count == 0)
                    return;
                var widths = new float[_cells.Count];
                float left = 0;
                for (int c = 0; c < widths.Length; c++)
                {
                    float right = c < _cellRights.Count ? _cellRights[c] : left + 72f;
                    widths[c] = Math.Max(right - left, 1f);
                    left = right;
                }
                if (_table != null && _table.NumberOfColumns != widths.Length)
                    FlushTable();
                if (_table == null)
                {
                    _table = new PdfPTable(widths.Length) { HorizontalAlignment = Element.ALIGN_LEFT, LockedWidth = true };
                    _table.TotalWidth = Math.Min(widths.Sum(), _width);
                    _table.SetWidths(widths);
                }
                foreach (Phrase phrase in _cells)
                    _table.AddCell(new PdfPCell(phrase) { Border = _rowBorders ? Rectangle.BOX : Rectangle.NO_BORDER, BorderWidth = 0.5f });
                _cells.Clear();
            }

            void FlushTable()
            {
                if (_table == null)
                    return;
                _doc.Add(_table);
                _table = null;
            }
        }
    }
}
