using System;
using System.Collections;
using System.IO;
using System.Text;

namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        /// <summary>
        /// Kind of an INI line. Empty stands for a blank or comment-only line.
        /// </summary>
        internal enum LineKind
        {
            Empty,
            Section,
            Key
        }

        internal enum ParseOptions
        {
            ColonDelimited,
            Extended
        }

        internal enum WriterState
        {
            Initial,
            Preamble,
            Section,
            Closed
        }

        /// <summary>
        /// Reads INI text line by line. AdvanceRecord reads the next line; GetLineKind, Name,
        /// GetValue and GetRawValue (the comment) then describe it. IsRecordComplete turns true at
        /// the end of the text. A line is a key when it holds a delimiter ('=' unless
        /// SetDelimiters changes it), a section when it holds other text, and Empty otherwise.
        /// </summary>
        internal sealed class IniLine
        {
            private TextReader reader;

            private LineKind kind;

            private string name;

            private string value;

            private string comment;

            private int lineNumber;

            private int columnNumber;

            private char[] delimiters = new char[] { '=' };

            private bool ignoreComments;

            private bool commentAfterText = true;

            private bool finished;

            public IniLine(TextReader textReader)
            {
                reader = textReader;
            }

            public string Name => name;

            public LineKind GetLineKind() => kind;

            public string GetValue() => value;

            public string GetRawValue() => comment;

            public bool IsRecordComplete() => finished;

            public int GetLineNumber() => lineNumber;

            // The whole line has been read, so the column is at its end.
            public int GetColumnNumber() => columnNumber;

            public void ApplyFlag(bool flag) => ignoreComments = flag;

            public void SetRecordFlag(bool flag) => commentAfterText = flag;

            public void SetDelimiters(char[] chars) => delimiters = chars;

            public void SetFinished(bool flag) => finished = flag;

            public void AdvanceRecord()
            {
                string line = finished ? null : reader.ReadLine();
                finished = line == null;
                kind = LineKind.Empty;
                name = value = comment = null;
                if (finished)
                {
                    return;
                }
                lineNumber++;
                columnNumber = line.Length;
                line = line.Trim();
                // The comment marker is the writer's: ';' at the start of a line, or after the text.
                int c = line.IndexOf(';');
                if (c == 0 || (c > 0 && commentAfterText))
                {
                    comment = ignoreComments ? null : line.Substring(c + 1).Trim();
                    line = line.Substring(0, c).Trim();
                }
                int d = line.IndexOfAny(delimiters);
                if (d >= 0)
                {
                    kind = LineKind.Key;
                    name = line.Substring(0, d).Trim();
                    value = line.Substring(d + 1).Trim();
                }
                else if (line.Length > 0)
                {
                    kind = LineKind.Section;
                    // IniWriter.WriteEntry puts lookups 5454 and 5460 round the name; they are trimmed off.
                    name = line.Trim(string.Concat(StringResources.StringLookup.GetString(5454), StringResources.StringLookup.GetString(5460)).ToCharArray());
                }
            }
        }

        internal partial class IniWriter
        {
            private WriterState Xlie1TTT78;

            private char recordSeparator = '=';

            private char dfie2PPILW = ';';

            private Stream sKTemnf5xj;

            private TextWriter writer;

            private bool disposed;

            private bool lrge48wJAh;

            private StringBuilder linePrefix = new StringBuilder();

            private string TO4eZote8I = "\r\n";

            public IniWriter(TextWriter textWriter)
            {
                ForwardToExternal();
                writer = textWriter;
                sKTemnf5xj = textWriter is StreamWriter ? (Stream)GetBaseStream(textWriter) : Stream.Null;
            }

            /// <summary>
            /// Flushes the text written so far and closes the writer for further entries; the
            /// TextWriter itself stays open.
            /// </summary>
            public void FinishWriting()
            {
                FlushWriter(writer);
                Xlie1TTT78 = WriterState.Closed;
            }
        }

        internal interface IItemProcessor
        {
            int Count { get; }

            object GetItemAt(int index);

            object FindByName(string name);

            void Remove(string name);

            void Register(HardwareEntry entry);
        }

        /// <summary>
        /// The section collection of a ReportDocument: sections by name, in the order added. A
        /// section registered under a name already present replaces it in place.
        /// </summary>
        internal sealed partial class OrderedDictionary : IItemProcessor
        {
            object IItemProcessor.GetItemAt(int index) => GetValueAt(index);

            object IItemProcessor.FindByName(string name) => this[name];

            void IItemProcessor.Remove(string name) => Remove(name);

            void IItemProcessor.Register(HardwareEntry entry) => this[entry.Name] = entry;
        }

        internal partial class IniProperty
        {
            public IniProperty(LineKind kind, string name, string description, string comment)
            {
                this.kind = kind;
                entryName = name;
                this.description = description;
                this.comment = comment;
            }
        }

        /// <summary>
        /// One section of a ReportDocument: its name and its lines in order, each an IniProperty
        /// (a key with value and comment, or an Empty line with an optional comment).
        /// </summary>
        internal sealed class HardwareEntry
        {
            private string name;

            private ArrayList items = new ArrayList();

            public HardwareEntry(string name)
            {
                this.name = name;
            }

            public string Name => name;

            public object GetChildren() => items;

            public object GetChildAt(int index) => items[index];

            public int GetChildCount() => items.Count;

            public void AddString(string comment) => items.Add(new IniProperty(LineKind.Empty, null, null, comment));

            public void AddEntry(string key, string value, string comment) => items.Add(new IniProperty(LineKind.Key, key, value, comment));

            public void SetKeyParts(string key, string value, string comment)
            {
                IniProperty entry = Find(key);
                if (entry == null)
                {
                    AddEntry(key, value, comment);
                    return;
                }
                entry.SetDescription(value);
                entry.SetComment(comment);
            }

            /// <summary>
            /// The value of the first key of that name, or null when the section has none.
            /// </summary>
            public string this[string key] => Find(key)?.GetDescription();

            private IniProperty Find(string key)
            {
                foreach (IniProperty entry in items)
                {
                    if (entry.GetValue() == LineKind.Key && entry.Name == key)
                    {
                        return entry;
                    }
                }
                return null;
            }
        }

        internal sealed partial class ReportDocument
        {
            private OrderedDictionary sections;

            public ReportDocument()
            {
                sections = new OrderedDictionary();
            }

            /// <summary>
            /// Reads INI text from the stream, which is left open. Lines before the first section
            /// are skipped.
            /// </summary>
            public ReportDocument(Stream stream)
                : this()
            {
                IniLine reader = new IniLine(new StreamReader(stream));
                HardwareEntry section = null;
                for (AdvanceRecord(reader); !IsRecordComplete(reader); AdvanceRecord(reader))
                {
                    if (GetParsedValue(reader) == LineKind.Section)
                    {
                        section = new HardwareEntry((string)GetRecordName(reader));
                        AddNode(sections, section);
                    }
                    else if (section != null && GetParsedValue(reader) == LineKind.Key)
                    {
                        AddNodeEntry(section, GetRecordName(reader), GetRecordValue(reader), GetRawValue(reader));
                    }
                    else if (section != null)
                    {
                        AddNodeString(section, GetRawValue(reader));
                    }
                }
            }

            public ReportDocument(string path)
                : this(new MemoryStream(File.ReadAllBytes(path)))
            {
            }

            public IItemProcessor Sections() => sections;

            public HardwareEntry this[string section] => (HardwareEntry)FindItemByName(sections, section);

            /// <summary>
            /// Writes every section and its lines through an IniWriter and flushes; the TextWriter
            /// stays open.
            /// </summary>
            public void Write2(TextWriter textWriter)
            {
                IniWriter writer = new IniWriter(textWriter);
                for (int i = 0; i < GetItemCount(sections); i++)
                {
                    object section = GetItemAt(sections, i);
                    WriteAttribute(writer, GetNodeName(section), null);
                    for (int j = 0; j < GetNodeCount(section); j++)
                    {
                        object entry = GetNodeAt(section, j);
                        if (GetEntryValue(entry) == LineKind.Key)
                        {
                            WriteEntry(writer, GetEntryName(entry), GetEntryDescription(entry), GetEntryComment(entry));
                        }
                        else
                        {
                            InvokeAddValue(writer, GetEntryComment(entry));
                        }
                    }
                }
                FinishWriting(writer);
            }

            public void Save(string path)
            {
                using (StreamWriter writer = new StreamWriter(path))
                {
                    Write2(writer);
                }
            }
        }

        internal sealed partial class ControlState
        {
            public object DataPath = "";

            internal static void VDSwS9BwwDtGdRV7jhS(object instance)
            {
                // Start-up hook: it would prepare the hidden-string protection, which is not rebuilt; no effect.
            }

            /// <summary>
            /// BuildDocument() with the two changes its callers' names give: e (ExportBytesNoHeader)
            /// writes HasHeader as False, o (ExportBytesCompact) leaves the serialised Provider
            /// document out.
            /// </summary>
            public ReportDocument BuildDocument(bool e, bool o)
            {
                ReportDocument u = BuildDocument();
                object v = FindNodeByName(CaptureState(u), StringResources.StringLookup.GetString(13884));
                ApplyKeyParts(v, StringResources.StringLookup.GetString(11726), (HasHeader && !e).ToString(), "");
                if (o)
                {
                    ApplyKeyParts(v, StringResources.StringLookup.GetString(13968), "", "");
                }
                return u;
            }

            /// <summary>
            /// A relative setting o is taken as relative to the folder of the licence file e.
            /// </summary>
            internal static object CombinePath(object e, object o) =>
                IsRootedPath(o) ? o : Path.Combine((string)GetParentDirectory(e), (string)o);

            internal static object NormalizePath(object e) =>
                ((string)e).TrimEnd('\\');

            internal static object ToLowerText(object e) =>
                ((string)e).ToLower();

            internal static object TrimStartChars(object e, object o) =>
                ((string)e).TrimStart((char[])o);

            /// <summary>
            /// Reads back the hex text of BytesToHexString, two digits a byte.
            /// </summary>
            internal static object HexToBytes(object e)
            {
                byte[] o = new byte[((string)e).Length / 2];
                for (int u = 0; u < o.Length; u++)
                {
                    o[u] = Convert.ToByte(((string)e).Substring(u * 2, 2), 16);
                }
                return o;
            }
        }
    }
}
