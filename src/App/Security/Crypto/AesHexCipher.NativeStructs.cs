using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace App.Security.Crypto
{
	internal sealed partial class AesHexCipher
	{
		/// <summary>
		/// Field order and every SizeConst fix the native record size. Reordering a field or
		/// changing a size moves every field after it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct AdapterInfo
		{
			public IntPtr HandleValue;

			public int FileAttributes;

			/// <summary>
			/// This becomes a fixed 260-character ANSI buffer, and a longer string is cut to fit.
			/// AlternateFileName works the same way with 132 characters.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string FileName;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
			public string AlternateFileName;

			public uint FieldFlags;

			/// <summary>
			/// The native side always gets exactly 8 bytes here. An array of any other length makes
			/// marshalling throw an ArgumentException.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] Address;

			public int Depth;

			public uint SizeLow;

			public uint SizeHigh;

			public IntPtr Reserved;

			/// <summary>
			/// Each PathPair is embedded by value, so all five of them add their full size to this
			/// record.
			/// </summary>
			public PathPair FirstChild;

			public PathPair SecondChild;

			public PathPair ThirdChild;

			/// <summary>
			/// By default a bool field marshals as a 4-byte Win32 BOOL, not a single byte.
			/// </summary>
			public bool IsActive;

			public PathPair Left;

			public PathPair Right;

			public int Width;

			public int Height;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct FixedLabel
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string Label;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct PathPair
		{
			public IntPtr Handle;

			public FixedLabel PrimaryLabel;

			public FixedLabel SecondaryLabel;

			public int Flags;
		}

		/// <summary>
		/// Default struct marshalling is ANSI, so the two char fields take one byte each in the
		/// native record. Field order and widths must match the native layout exactly.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct StorageDeviceDescriptor
		{
			public uint FirstCode;

			public uint SecondCode;

			public char FirstSymbol;

			public char SecondSymbol;

			public byte FirstFlag;

			public byte SecondFlag;

			public uint Sequence;

			public uint Generation;

			public uint Checksum;

			public uint Revision;

			public ModeFlags Options;

			public uint Timestamp;

			public IntPtr Context;
		}

		/// <summary>
		/// Without a StructLayout attribute a C# struct is still laid out sequentially, so the
		/// field order here is the native order.
		/// </summary>
		private struct StoragePropertyQuery
		{
			public PropertyId PrimaryHandle;

			public QueryType SecondaryHandle;

			public IntPtr Token;
		}

		internal sealed partial class ControlState
		{
			/// <summary>
			/// Each helper casts its object arguments to the type it needs. An argument of the
			/// wrong type throws InvalidCastException, and NoInlining keeps every helper as a
			/// separate call.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ReplaceText(object e, object o, object u)
			{
				return ((string)e).Replace((string)o, (string)u);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetEntryValue(object e)
			{
				return ((IDictionaryEnumerator)e).Value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatStrings(object e)
			{
				return string.Concat((string[])e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool AdvanceEnumerator(object e)
			{
				return ((IEnumerator)e).MoveNext();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object CaptureState(object e)
			{
				return ((ReportDocument)e).Sections();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AttachRegister(object e, object o)
			{
				((IItemProcessor)e).Register((HardwareEntry)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatThree(object e, object o, object u)
			{
				return (string)e + (string)o + (string)u;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ColorToHex(Color e)
			{
				return ColorCodec.ToHexString(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object EncodeBase64(object e)
			{
				return Convert.ToBase64String((byte[])e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteToTextWriter(object e, object o)
			{
				((ReportDocument)e).Write2((TextWriter)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetStreamBytes(object e)
			{
				// The whole buffer is copied no matter where Position is.
				return ((MemoryStream)e).ToArray();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseWriter(object e)
			{
				((TextWriter)e).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseStream(object e)
			{
				((Stream)e).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ProcessStreamWrapper(object e, object o, bool u)
			{
				// EncryptStream gets the flag unchanged, and ProcessStreamCopy passes it the same
				// way to DecryptStream.
				return ((AesHexCipher)e).EncryptStream((MemoryStream)o, u);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteBytes(object e, object o, int u, int v)
			{
				((Stream)e).Write((byte[])o, u, v);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetParentDirectory(object e)
			{
				// Returns null for a root path. For example, "C:\data\a.cfg" gives "C:\data".
				return Path.GetDirectoryName((string)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ToUpperText(object e)
			{
				return ((string)e).ToUpper();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int IndexOfText(object e, object o)
			{
				// The comparison is culture-sensitive. It returns -1 when the text is absent and 0
				// for an empty search string.
				return ((string)e).IndexOf((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetTextLength(object e)
			{
				return ((string)e).Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SubstringFrom(object e, int o)
			{
				return ((string)e).Substring(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object TrimChars(object e, object o)
			{
				return ((string)e).Trim((char[])o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static char CharAt(object e, int o)
			{
				return ((string)e)[o];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsRootedPath(object e)
			{
				return Path.IsPathRooted((string)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatObjects(object e, object o, object u)
			{
				// A null argument counts as an empty string.
				return string.Concat(e, o, u);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object TrimText(object e)
			{
				return ((string)e).Trim();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void LoadFromText(object e, object o)
			{
				((ReportDocument)e).Save((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FindNodeByName(object e, object o)
			{
				return ((IItemProcessor)e).FindByName((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ResolveNameOf(object e, object o)
			{
				return ((HardwareEntry)e)[(string)o];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool ParseBool(object e)
			{
				// Only "True" or "False" are accepted, in any case; any other text throws
				// FormatException.
				return bool.Parse((string)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int ParseInt(object e)
			{
				// A null string gives 0 instead of throwing. Text outside the int range throws
				// OverflowException.
				return Convert.ToInt32((string)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void TraceMessage(object e, object o)
			{
				((ContentProvider)e).Load((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SplitText(object e, object o)
			{
				return ((string)e).Split((char[])o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddEntry(object e, object o, object u)
			{
				((Hashtable)e).Add(o, u);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Type ResolveType(RuntimeTypeHandle e)
			{
				return Type.GetTypeFromHandle(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ParseEnum(Type e, object o)
			{
				return Enum.Parse(e, (string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool AreStringsEqual(object e, object o)
			{
				return (string)e == (string)o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SubstringRange(object e, int o, int u)
			{
				return ((string)e).Substring(o, u);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Color ToColor(object e)
			{
				return ColorCodec.FromHexString(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object DecodeBase64(object e)
			{
				return Convert.FromBase64String((string)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static byte ParseByte(object e)
			{
				// A null string gives 0, and a value above 255 such as "256" throws
				// OverflowException.
				return Convert.ToByte((string)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetStreamPosition(object e, long o)
			{
				((Stream)e).Position = o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ClearEntries(object e)
			{
				((Hashtable)e).Clear();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ProcessStreamCopy(object e, object o, bool u)
			{
				return ((AesHexCipher)e).DecryptStream((MemoryStream)o, u);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static long GetStreamLength(object e)
			{
				return ((Stream)e).Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int ReadBytes(object e, object o, int u, int v)
			{
				// A read can return fewer bytes than requested, and returns 0 at the end of the
				// stream.
				return ((Stream)e).Read((byte[])o, u, v);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool InvokeTraceFormat(object e, object o, object u)
			{
				return ContentProvider.TryVerify(e, o, u);
			}
		}
	}
}
