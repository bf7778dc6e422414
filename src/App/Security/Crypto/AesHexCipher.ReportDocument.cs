/*
 * Gives a nested report type one parsing routine and a set of static forwarding helpers, adds a
 * serializable exception that can report a line and column, and adds a small property record.
 * ParseRecord wraps a TextReader in an IniLine and configures it according to the ParseOptions
 * value. Each static helper takes its arguments as plain object references, casts them to one
 * concrete type and forwards a single call. Those types are ArrayList, IEnumerator, IniWriter,
 * IniLine, HardwareEntry, IItemProcessor and TextWriter. Callers can therefore enumerate lists,
 * read records and write entries without naming those types. DataException reads its position from
 * an IniLine when one is held, and IniProperty stores a kind, name, description and comment.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        internal sealed partial class ReportDocument
        {
            /// <summary>
            /// Builds an IniLine over the given TextReader and configures it from the options
            /// before returning it. For example, ColonDelimited yields a reader with the record
            /// flag cleared and ':' as its only delimiter, while Extended clears the record flag
            /// and marks the reader finished.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private AesHexCipher.IniLine ParseRecord(TextReader textReader, AesHexCipher.ParseOptions options)
            {
                // The reader is created before the switch so that every branch, including
                // unmatched options, returns the same object.
                AesHexCipher.IniLine reader = new AesHexCipher.IniLine(textReader);
                // Any ParseOptions value other than the two handled cases returns the reader
                // exactly as its constructor left it.
                switch (options)
                {
                    case AesHexCipher.ParseOptions.ColonDelimited:
                        SetRecordFlag(reader, false);
                        // Although named ReadFields, the helper only calls SetDelimiters, so this
                        // line sets the delimiter list to a single colon and reads nothing.
                        ReadFields(reader, new char[] { ':' });
                        break;
                    case AesHexCipher.ParseOptions.Extended:
                        SetRecordFlag(reader, false);
                        // This path sets the finished state instead of delimiters, so an Extended
                        // reader keeps whatever delimiters its constructor chose.
                        SetFinished(reader, true);
                        break;
                }
                return reader;
            }

            /// <summary>
            /// Returns ArrayList.GetEnumerator boxed as object; pair it with AdvanceEnumerator and
            /// GetEnumeratorCurrent to walk the list. An argument that is not an ArrayList throws
            /// InvalidCastException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetArrayListEnumerator(object list)
            {
                return ((ArrayList)list).GetEnumerator();
            }

            /// <summary>
            /// Under the IEnumerator contract, Current is only meaningful after AdvanceEnumerator
            /// has returned true.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEnumeratorCurrent(object enumerator)
            {
                return ((IEnumerator)enumerator).Current;
            }

            /// <summary>
            /// Despite its name, this forwards the value to IniWriter.WriteComment, so the string
            /// is written as a comment rather than as an entry.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void InvokeAddValue(object writer, object value)
            {
                ((AesHexCipher.IniWriter)writer).WriteComment((string)value);
            }

            /// <summary>
            /// Returns false once the enumerator has moved past the last item. An ArrayList
            /// enumerator throws InvalidOperationException if the list changed after the enumerator
            /// was created.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AdvanceEnumerator(object enumerator)
            {
                return ((IEnumerator)enumerator).MoveNext();
            }

            /// <summary>
            /// The argument must implement IDisposable, or the cast throws InvalidCastException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void DisposeEnumerator(object disposable)
            {
                ((IDisposable)disposable).Dispose();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetItemAt(object items, int index)
            {
                // Indexing is delegated entirely to IItemProcessor.GetItemAt, so range handling is
                // whatever that method does.
                return ((AesHexCipher.IItemProcessor)items).GetItemAt(index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetNodeName(object node)
            {
                return ((AesHexCipher.HardwareEntry)node).Name;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetNodeChildren(object node)
            {
                return ((AesHexCipher.HardwareEntry)node).GetChildren();
            }

            /// <summary>
            /// Writes a plain key and value through IniWriter.WriteEntry, with no comment; see
            /// WriteEntry below for the three-part form.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void WriteAttribute(object writer, object key, object value)
            {
                ((AesHexCipher.IniWriter)writer).WriteEntry((string)key, (string)value);
            }

            /// <summary>
            /// Fetches one child by index from a HardwareEntry; GetNodeCount gives the count for
            /// bounding a loop.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetNodeAt(object node, int index)
            {
                return ((AesHexCipher.HardwareEntry)node).GetChildAt(index);
            }

            /// <summary>
            /// Returns the LineKind stored in an IniProperty through its GetValue accessor.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static AesHexCipher.LineKind GetEntryValue(object entry)
            {
                return ((AesHexCipher.IniProperty)entry).GetValue();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEntryName(object entry)
            {
                return ((AesHexCipher.IniProperty)entry).Name;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEntryDescription(object entry)
            {
                return ((AesHexCipher.IniProperty)entry).GetDescription();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEntryComment(object entry)
            {
                return ((AesHexCipher.IniProperty)entry).GetComment();
            }

            /// <summary>
            /// Calls WriteTypedEntry with key, value and comment cast to string; a null argument
            /// passes through the cast as null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void WriteEntry(object writer, object key, object value, object comment)
            {
                ((AesHexCipher.IniWriter)writer).WriteTypedEntry((string)key, (string)value, (string)comment);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetNodeCount(object node)
            {
                return ((AesHexCipher.HardwareEntry)node).GetChildCount();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetItemCount(object items)
            {
                // Reads the Count property of the IItemProcessor, the bound for GetItemAt.
                return ((AesHexCipher.IItemProcessor)items).Count;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void FinishWriting(object writer)
            {
                ((AesHexCipher.IniWriter)writer).FinishWriting();
            }

            /// <summary>
            /// Closes the object as a TextWriter, so it must be a TextWriter rather than only an
            /// IniWriter.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseWriter(object writer)
            {
                ((TextWriter)writer).Close();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ApplyFlag(object reader, bool flag)
            {
                ((AesHexCipher.IniLine)reader).ApplyFlag(flag);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static AesHexCipher.LineKind GetParsedValue(object reader)
            {
                // Reports the LineKind of the reader's current line.
                return ((AesHexCipher.IniLine)reader).GetLineKind();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetRawValue(object reader)
            {
                return ((AesHexCipher.IniLine)reader).GetRawValue();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int AddToList(object list, object item)
            {
                // ArrayList.Add returns the index where the item landed, so the first add to an
                // empty list returns 0 and the next returns 1.
                return ((ArrayList)list).Add(item);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AddNodeString(object node, object value)
            {
                ((AesHexCipher.HardwareEntry)node).AddString((string)value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetRecordName(object reader)
            {
                return ((AesHexCipher.IniLine)reader).Name;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object FindItemByName(object items, object name)
            {
                // Looks up an entry by name through the IItemProcessor, casting the name to string
                // first.
                return ((AesHexCipher.IItemProcessor)items).FindByName((string)name);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RemoveItem(object items, object name)
            {
                ((AesHexCipher.IItemProcessor)items).Remove((string)name);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AddNode(object items, object node)
            {
                ((AesHexCipher.IItemProcessor)items).Register((AesHexCipher.HardwareEntry)node);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetRecordValue(object reader)
            {
                return ((AesHexCipher.IniLine)reader).GetValue();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AddNodeEntry(object node, object key, object value, object comment)
            {
                ((AesHexCipher.HardwareEntry)node).AddEntry((string)key, (string)value, (string)comment);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsRecordComplete(object reader)
            {
                // Asks the IniLine whether its current record is complete; AdvanceRecord moves it
                // on to the next record.
                return ((AesHexCipher.IniLine)reader).IsRecordComplete();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AdvanceRecord(object reader)
            {
                ((AesHexCipher.IniLine)reader).AdvanceRecord();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetRecordFlag(object reader, bool flag)
            {
                ((AesHexCipher.IniLine)reader).SetRecordFlag(flag);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ReadFields(object reader, object delimiters)
            {
                ((AesHexCipher.IniLine)reader).SetDelimiters((char[])delimiters);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetFinished(object reader, bool finished)
            {
                ((AesHexCipher.IniLine)reader).SetFinished(finished);
            }
        }

        /// <summary>
        /// Serializable, with the protected SerializationInfo constructor below, so it can take
        /// part in runtime serialization.
        /// </summary>
        [Serializable]
        internal sealed class DataException : SystemException
        {
            /// <summary>
            /// Holds an IniLine when set; the position helpers cast it, and null means no line or
            /// column is known.
            /// </summary>
            private object positionInfo;

            private object errorText = "";

            [MethodImpl(MethodImplOptions.NoInlining)]
            public DataException()
                : base()
            {
                // The parameterless constructor fills errorText from string lookup entry 4964
                // instead of leaving it empty.
                errorText = StringResources.StringLookup.GetString(4964);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public DataException(string message, Exception innerException)
                : base(message, innerException)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public DataException(string message)
                : base(message)
            {
                // Keeps the caller's message in errorText as well as passing it to the base class.
                errorText = message;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected DataException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }

            /// <summary>
            /// Returns 0 when no position is held, so callers cannot tell "no position" from a
            /// genuine column 0.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int GetColumnNumber()
            {
                if (positionInfo != null)
                {
                    return GetPositionColumn(positionInfo);
                }
                return 0;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public int GetLineNumber()
            {
                if (positionInfo != null)
                {
                    return GetPositionLine(positionInfo);
                }
                return 0;
            }

            public override string Message
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    if (positionInfo != null)
                    {
                        object culture = GetInvariantCulture();
                        string format = StringResources.StringLookup.GetString(4898);
                        object[] args = new object[3];
                        args[0] = base.Message;
                        args[1] = GetLineNumber();
                        args[2] = GetColumnNumber();
                        return (string)FormatMessage(culture, format, args);
                    }
                    return base.Message;
                }
            }

            /// <summary>
            /// Stores the base exception state first, then adds the line and column as integers
            /// under two names from the string lookup, and only when a position is held.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                base.GetObjectData(info, context);
                if (positionInfo != null)
                {
                    AddIntValue(info, StringResources.StringLookup.GetString(5010), GetPositionLine(positionInfo));
                    AddIntValue(info, StringResources.StringLookup.GetString(5034), GetPositionColumn(positionInfo));
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetPositionColumn(object reader)
            {
                return ((AesHexCipher.IniLine)reader).GetColumnNumber();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetPositionLine(object reader)
            {
                return ((AesHexCipher.IniLine)reader).GetLineNumber();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetInvariantCulture()
            {
                return CultureInfo.InvariantCulture;
            }

            /// <summary>
            /// string.Format throws FormatException if the format refers to an argument index
            /// beyond the array, so the format string must use at most three slots.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object FormatMessage(object provider, object format, object args)
            {
                return string.Format((IFormatProvider)provider, (string)format, (object[])args);
            }

            /// <summary>
            /// Adds an int value to the SerializationInfo; adding the same name twice makes
            /// SerializationInfo.AddValue throw SerializationException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AddIntValue(object info, object name, int value)
            {
                ((SerializationInfo)info).AddValue((string)name, value);
            }
        }

        internal partial class IniProperty
        {
            /// <summary>
            /// The LineKind read and written by GetValue and SetValue; GetEntryValue above reads it
            /// through the same accessor.
            /// </summary>
            private AesHexCipher.LineKind kind;

            /// <summary>
            /// Backing store for the read-only Name property, cast to string when read.
            /// </summary>
            private object entryName;

            private object description;

            /// <summary>
            /// Returned by GetComment, which GetEntryComment above forwards to.
            /// </summary>
            private object comment;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public AesHexCipher.LineKind GetValue()
            {
                return kind;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetValue(AesHexCipher.LineKind value)
            {
                kind = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string GetDescription()
            {
                return (string)description;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetDescription(string value)
            {
                description = value;
            }

            public string Name
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return (string)entryName;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string GetComment()
            {
                return (string)comment;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetComment(string value)
            {
                comment = value;
            }
        }
    }
}
