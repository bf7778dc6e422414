/*
 * Writes line-oriented INI-style text through a TextWriter, with the WriterState field Xlie1TTT78
 * deciding which writes are allowed. WriteEntry moves the state to Section, and only then do
 * WriteQuotedEntry and WriteTypedEntry pass EnsureOpen; WriteComment and Close2 work in any state
 * but Closed and move Initial to Preamble. Every line passes through WriteLine, which appends
 * TO4eZote8I, and then WriteRaw, which puts linePrefix in front and writes to writer. Dispose
 * closes writer and then the stream sKTemnf5xj once, guarded by the disposed flag. The static
 * helpers take object parameters and cast them back to string, StringBuilder, TextWriter or Stream
 * before calling the library method.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        internal partial class IniWriter : IDisposable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteEntry(string name, string comment)
            {
                ThrowIfClosed();
                // Setting Section is what lets WriteQuotedEntry and WriteTypedEntry through, since
                // EnsureOpen throws in Initial and Preamble.
                Xlie1TTT78 = WriterState.Section;
                // The line is two lookup strings around name, then FormatField(comment), which
                // adds nothing when comment is null.
                WriteLine((string)ConcatFour(StringResources.StringLookup.GetString(5454), name, StringResources.StringLookup.GetString(5460), FormatField(comment)));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteQuotedEntry(string key, string value)
            {
                EnsureOpen();
                // The separator is recordSeparator with lookup string 618 on both sides.
                // QuoteValue adds double quotes only when lrge48wJAh is true, then Sanitize runs
                // on the result, so with lrge48wJAh true and value abc the text "abc" is what gets
                // sanitized.
                WriteLine(key + StringResources.StringLookup.GetString(618) + recordSeparator + StringResources.StringLookup.GetString(618) + QuoteValue(value));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteTypedEntry(string key, string value, string comment)
            {
                EnsureOpen();
                // Same layout as WriteQuotedEntry plus a trailing comment field, so a null comment
                // gives identical output.
                WriteLine(key + StringResources.StringLookup.GetString(618) + recordSeparator + StringResources.StringLookup.GetString(618) + QuoteValue(value) + FormatField(comment));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Close2()
            {
                ThrowIfClosed();
                // Only Initial is promoted; a writer already in Section stays there, so entries
                // can still follow the blank line.
                if (Xlie1TTT78 == WriterState.Initial)
                {
                    Xlie1TTT78 = WriterState.Preamble;
                }
                // An empty text still gets linePrefix and TO4eZote8I, producing a blank line.
                WriteLine("");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteComment(string text)
            {
                ThrowIfClosed();
                if (Xlie1TTT78 == WriterState.Initial)
                {
                    Xlie1TTT78 = WriterState.Preamble;
                }
                // A null text writes a blank line, not dfie2PPILW followed by nothing.
                if (text == null)
                {
                    WriteLine("");
                    return;
                }
                // The line is dfie2PPILW, lookup string 618, then text, the same marker pattern
                // FormatField uses for trailing comments.
                WriteLine((string)ConcatObjects((object)dfie2PPILW, StringResources.StringLookup.GetString(618), text));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Dispose()
            {
                Dispose(true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected virtual void Dispose(bool disposing)
            {
                // Repeated Dispose calls stop here, so writer and stream are closed once.
                if (disposed)
                {
                    return;
                }
                // disposed is set only after both closes return, so if either throws the object
                // stays undisposed and a later Dispose tries again.
                CloseWriter(writer);
                CloseStream(sKTemnf5xj);
                disposed = true;
                // Finalization is suppressed only on the public Dispose path, where disposing is
                // true.
                if (disposing)
                {
                    SuppressFinalization(this);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private string QuoteValue(string value)
            {
                return lrge48wJAh ? Sanitize((string)ConcatObjects((object)'"', value, (object)'"')) : Sanitize(value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void EnsureOpen()
            {
                ThrowIfClosed();
                // Only Section lets the entry writers proceed; Initial and Preamble both mean
                // WriteEntry has not been called yet.
                switch (Xlie1TTT78)
                {
                    case WriterState.Initial:
                    case WriterState.Preamble:
                        throw new InvalidOperationException(StringResources.StringLookup.GetString(5466));
                    case WriterState.Closed:
                        throw new InvalidOperationException(StringResources.StringLookup.GetString(5528));
                    case WriterState.Section:
                        break;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void ThrowIfClosed()
            {
                if (Xlie1TTT78 == WriterState.Closed)
                {
                    throw new InvalidOperationException(StringResources.StringLookup.GetString(5528));
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private string FormatField(string comment)
            {
                // A null comment returns empty so the entry line ends right after its value.
                if (comment == null)
                {
                    return "";
                }
                // A non-null comment becomes lookup 618, dfie2PPILW, lookup 618, comment, appended
                // after the value.
                return (string)ConcatArray(new object[] { StringResources.StringLookup.GetString(618), dfie2PPILW, StringResources.StringLookup.GetString(618), comment });
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void WriteRaw(string text)
            {
                // linePrefix is turned into text with ToString on every write.
                WriteText(writer, ConcatStrings(linePrefix.ToString(), text));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void WriteLine(string text)
            {
                // The terminator is appended before WriteRaw adds the prefix, so the output is
                // prefix, text, TO4eZote8I.
                WriteRaw((string)ConcatStrings(text, TO4eZote8I));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private string Sanitize(string value)
            {
                // Every occurrence of lookup string 5572 is removed, including any that span the
                // quotes QuoteValue added.
                return (string)ReplaceText(value, StringResources.StringLookup.GetString(5572), "");
            }

            /// <summary>
            /// These helpers cast their object arguments back; a value of the wrong runtime type
            /// throws InvalidCastException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetBuilderLength(object builder)
            {
                return ((StringBuilder)builder).Length;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object RemoveFromBuilder(object builder, int start, int length)
            {
                return ((StringBuilder)builder).Remove(start, length);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object AppendToBuilder(object builder, char value)
            {
                return ((StringBuilder)builder).Append(value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ForwardToExternal()
            {
                // Only forwards the call; no writer state is read or changed.
                Core.Bootstrap.Bootstrapper.Warmup();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetBaseStream(object streamWriter)
            {
                return ((StreamWriter)streamWriter).BaseStream;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseWriter(object textWriter)
            {
                ((TextWriter)textWriter).Close();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void FlushWriter(object textWriter)
            {
                ((TextWriter)textWriter).Flush();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatThree(object first, object second, object third)
            {
                // Arguments are cast to string first, so a null part joins as empty text while a
                // non-string throws.
                return string.Concat((string)first, (string)second, (string)third);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatFour(object first, object second, object third, object fourth)
            {
                return string.Concat((string)first, (string)second, (string)third, (string)fourth);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatArray(object parts)
            {
                return string.Concat((object[])parts);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatObjects(object first, object second, object third)
            {
                // Takes plain objects, so a char such as the quote in QuoteValue is joined through
                // its ToString.
                return string.Concat(first, second, third);
            }

            /// <summary>
            /// Lets static callers reach the protected Dispose(bool), with the same once-only
            /// guard.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void DisposeInstance(object instance, bool disposing)
            {
                ((IniWriter)instance).Dispose(disposing);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseStream(object stream)
            {
                ((Stream)stream).Close();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SuppressFinalization(object instance)
            {
                // Paired with Dispose(true) so the runtime skips finalizing an already-closed
                // writer.
                GC.SuppressFinalize(instance);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object first, object second)
            {
                return string.Concat((string)first, (string)second);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void WriteText(object textWriter, object text)
            {
                ((TextWriter)textWriter).Write((string)text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReplaceText(object text, object oldValue, object newValue)
            {
                // Replaces all occurrences with ordinal matching; a null text throws
                // NullReferenceException from the call on it.
                return ((string)text).Replace((string)oldValue, (string)newValue);
            }
        }
    }
}
