/*
 * Encrypts and decrypts files, strings and byte arrays with a CBC block cipher from
 * GetCryptoProvider, using key and IV text that the constructor loads from numbered string
 * resources. Two key/IV pairs are kept: SourceHex with KeyHex by default, and AltHex with IvHex
 * when a caller passes alternate as true. The file and string methods read all input into memory,
 * wrap it in a MemoryStream, and hand it to EncryptStream or DecryptStream. EncryptResourceToFile
 * and DecryptFileToString form a round trip, as both use the alternate pair and the same text
 * encoding.
 */
using System;

using System.Management;



using Microsoft.Win32;

using System.Text;

using System.IO;



using System.Runtime.CompilerServices;


using System.Security.Cryptography;


using System.Security;

namespace App.Security.Crypto
{
internal sealed partial class AesHexCipher
{
/// <summary>
/// Key text for the default pair; each character becomes one key byte.
/// </summary>
private object SourceHex;

/// <summary>
/// Key text for the alternate pair, used when alternate is true.
/// </summary>
private object AltHex;

/// <summary>
/// Despite its name, this is the IV text for the default pair, read alongside SourceHex.
/// </summary>
private object KeyHex;

/// <summary>
/// IV text for the alternate pair, read alongside AltHex.
/// </summary>
private object IvHex;

private static object cachedDeviceId; private static bool cachedFlag1;

private static object cachedAlternateDeviceId; private static bool alternateLookupDone;

private static object cachedValue3; private static bool cachedFlag3;

private static object cachedValue4; private static bool cachedFlag4;

private static object cachedValue5; private static bool cachedFlag5;

private static object cachedValue6; private static bool cachedFlag6;

private static object cachedValue7; private static bool cachedFlag7;

private static object cachedValue8; private static bool cachedFlag8;

private static object cachedValue9; private static bool cachedFlag9;

private static object cachedValue10; private static bool cachedFlag10;

private static object cachedValue11; private static bool cachedFlag11;

private static object cachedValue12; private static bool cachedFlag12;

private static object cachedValue13; private static bool cachedFlag13;

private static object cachedValue14; private static bool cachedFlag14;

[MethodImpl(MethodImplOptions.NoInlining)]
internal void LoadKeyMaterial()
{
// When the looked-up text is exactly 12 characters long, a second resource string is appended to
// it.
string keyText = StringResources.StringLookup.GetString(2598);

if (GetLength(keyText) == 12)
{
keyText = ((string)(ConcatStrings(keyText, StringResources.StringLookup.GetString(2650))));
}
} //LoadKeyMaterial

[MethodImpl(MethodImplOptions.NoInlining)]
public AesHexCipher()
{
TriggerStartup();

// All four fields are set to empty strings before InitializeInstance runs, so they are non-null
// during that call; the real resource values are assigned only afterwards.
SourceHex = "";

AltHex = "";

KeyHex = "";

IvHex = "";

InitializeInstance(this);

SourceHex = StringResources.StringLookup.GetString(2656);

KeyHex = StringResources.StringLookup.GetString(2724);

AltHex = StringResources.StringLookup.GetString(2760);

IvHex = StringResources.StringLookup.GetString(2828);
} //AesHexCipher

[MethodImpl(MethodImplOptions.NoInlining)]
public byte[] EncryptFileToBytes(string path, bool alternate)
{
// The whole file is read into one buffer sized from the stream length, so memory use grows with
// file size.
System.IO.FileStream input = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

byte[] buffer = new byte[GetStreamLength(input)];

ReadStream(input, buffer, 0, buffer.Length);

System.IO.MemoryStream memory = new System.IO.MemoryStream();

WriteStream(memory, buffer, 0, buffer.Length);

// The file handle is released before encryption, so the file is not held open while the cipher
// runs.
CloseStream(input);

return EncryptStream(memory, alternate);
} //EncryptFileToBytes

[MethodImpl(MethodImplOptions.NoInlining)]
public void EncryptResourceToFile(string text, string path)
{
// The text is turned into bytes with the encoding from GetUnicodeEncoding; DecryptFileToString
// must use the same encoding to get the string back.
byte[] data = (byte[])(GetEncodedBytes(GetUnicodeEncoding(), text));

System.IO.MemoryStream memory = new System.IO.MemoryStream();

WriteStream(memory, data, 0, data.Length);

// This always uses the alternate key/IV pair, matching DecryptFileToString.
byte[] encrypted = EncryptStream(memory, true);

// The target folder is created first so that a path into a new directory does not fail.
CreateFolder(GetDirectory(path));

// FileMode.Create replaces any existing file at the path with the new ciphertext.
System.IO.FileStream output = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);

WriteStream(output, encrypted, 0, encrypted.Length);

CloseStream(output);
} //EncryptResourceToFile

[MethodImpl(MethodImplOptions.NoInlining)]
public string DecryptFileToString(string path)
{
System.IO.FileStream input = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);

byte[] buffer = new byte[GetStreamLength(input)];

ReadStream(input, buffer, 0, buffer.Length);

CloseStream(input);

System.IO.MemoryStream memory = new System.IO.MemoryStream();

WriteStream(memory, buffer, 0, buffer.Length);

// This decrypts with the alternate pair; a file written with the default pair will not decrypt
// here.
byte[] decrypted = DecryptStream(memory, true);

return (string)(DecodeBytes(GetUnicodeEncoding(), decrypted, 0, decrypted.Length));
} //DecryptFileToString

[MethodImpl(MethodImplOptions.NoInlining)]
public byte[] ProcessFileWithKey(string path, byte[] key)
{
System.IO.FileStream input = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

byte[] buffer = new byte[GetStreamLength(input)];

ReadStream(input, buffer, 0, buffer.Length);

CloseStream(input);

// The whole file and the caller's key go to the two-argument EncryptBytes overload.
return EncryptBytes(buffer, key);
} //ProcessFileWithKey

[MethodImpl(MethodImplOptions.NoInlining)]
public byte[] EncryptStream(System.IO.MemoryStream input, bool alternate)
{
int stage = 0;

try
{
string keyText = (string)(SourceHex);
string ivText = (string)(KeyHex);
if (alternate)
{
keyText = (string)(AltHex);
ivText = (string)(IvHex);
}

// Each character becomes one byte, so the key length equals the string length; for example, 32
// characters give a 32-byte key. That length must be one the algorithm accepts, or creating the
// encryptor throws.
byte[] key = new byte[GetLength(keyText)];
for (int i = 0; i < GetLength(keyText); i++)
{
key[i] = ToByteValue(GetCharAt(keyText, i));
}

// The IV is built the same way, one byte per character; its length must match the algorithm's
// block size.
byte[] iv = new byte[GetLength(ivText)];
for (int i = 0; i < GetLength(ivText); i++)
{
iv[i] = ToByteValue(GetCharAt(ivText, i));
}

System.Security.Cryptography.SymmetricAlgorithm algorithm = (System.Security.Cryptography.SymmetricAlgorithm)(GetCryptoProvider());

SetCipherMode(algorithm, System.Security.Cryptography.CipherMode.CBC);

System.Security.Cryptography.ICryptoTransform transform = (System.Security.Cryptography.ICryptoTransform)(CreateEncryptor2(algorithm, key, iv));

System.IO.MemoryStream output = new System.IO.MemoryStream();

System.Security.Cryptography.CryptoStream crypto = new System.Security.Cryptography.CryptoStream(
output,
transform,
System.Security.Cryptography.CryptoStreamMode.Write);

byte[] plain = (byte[])(ToByteArray(input));

WriteStream(crypto, plain, 0, plain.Length);

// The output is read only after FlushCryptoStream, so whatever that call pushes through the
// transform is part of the result.
FlushCryptoStream(crypto);

byte[] result = (byte[])(ToByteArray(output));

CloseStream(output);

CloseStream(crypto);

return result;
}
catch (System.Exception ex)
{
try
{
ShowMessage(ConcatFourStrings(
StringResources.StringLookup.GetString(2864), stage.ToString(),
StringResources.StringLookup.GetString(618), ex.ToString()));
}
catch {}
}

// On failure the method returns a one-byte array instead of throwing or returning null, so callers
// cannot tell failure from a tiny result by type alone.
return new byte[1];
} //EncryptStream

[MethodImpl(MethodImplOptions.NoInlining)]
public byte[] EncryptBytes(byte[] data, byte[] iv, byte[] key)
{
int stage = 0;

try
{
System.Security.Cryptography.SymmetricAlgorithm algorithm = (System.Security.Cryptography.SymmetricAlgorithm)(GetCryptoProvider());

SetCipherMode(algorithm, System.Security.Cryptography.CipherMode.CBC);

System.Security.Cryptography.ICryptoTransform transform = (System.Security.Cryptography.ICryptoTransform)(CreateEncryptor2(algorithm, key, iv));

System.IO.MemoryStream output = new System.IO.MemoryStream();

System.Security.Cryptography.CryptoStream crypto = new System.Security.Cryptography.CryptoStream(
output,
transform,
System.Security.Cryptography.CryptoStreamMode.Write);

// The caller's array is encrypted directly, with no MemoryStream wrapping.
byte[] plain = data;

WriteStream(crypto, plain, 0, plain.Length);

FlushCryptoStream(crypto);

byte[] result = (byte[])(ToByteArray(output));

CloseStream(output);

CloseStream(crypto);

return result;
}
catch (System.Exception ex)
{
try
{
ShowMessage(ConcatFourStrings(
StringResources.StringLookup.GetString(2864), stage.ToString(),
StringResources.StringLookup.GetString(618), ex.ToString()));
}
catch {}
}

return new byte[1];
} //EncryptBytes

[MethodImpl(MethodImplOptions.NoInlining)]
public byte[] EncryptBytesWithSettings(byte[] data, bool alternate)
{
int stage = 0;

try
{
string keyText = (string)(SourceHex);
string ivText = (string)(KeyHex);
if (alternate)
{
keyText = (string)(AltHex);
ivText = (string)(IvHex);
}

byte[] key = new byte[GetLength(keyText)];
for (int i = 0; i < GetLength(keyText); i++)
{
key[i] = ToByteValue(GetCharAt(keyText, i));
}

byte[] iv = new byte[GetLength(ivText)];
for (int i = 0; i < GetLength(ivText); i++)
{
iv[i] = ToByteValue(GetCharAt(ivText, i));
}

System.Security.Cryptography.SymmetricAlgorithm algorithm = (System.Security.Cryptography.SymmetricAlgorithm)(GetCryptoProvider());

SetCipherMode(algorithm, System.Security.Cryptography.CipherMode.CBC);

System.Security.Cryptography.ICryptoTransform transform = (System.Security.Cryptography.ICryptoTransform)(CreateEncryptor2(algorithm, key, iv));

System.IO.MemoryStream output = new System.IO.MemoryStream();

System.Security.Cryptography.CryptoStream crypto = new System.Security.Cryptography.CryptoStream(
output,
transform,
System.Security.Cryptography.CryptoStreamMode.Write);

byte[] plain = data;

WriteStream(crypto, plain, 0, plain.Length);

FlushCryptoStream(crypto);

byte[] result = (byte[])(ToByteArray(output));

CloseStream(output);

CloseStream(crypto);

return result;
}
catch (System.Exception ex)
{
try
{
ShowMessage(ConcatFourStrings(
StringResources.StringLookup.GetString(2864), stage.ToString(),
StringResources.StringLookup.GetString(618), ex.ToString()));
}
catch {}
}

return new byte[1];
} //EncryptBytesWithSettings

[MethodImpl(MethodImplOptions.NoInlining)]
public byte[] EncryptStreamWithKey(System.IO.MemoryStream input, byte[] key, bool alternate)
{
int stage = 0;

try
{
string ivText = (string)(KeyHex);
if (alternate)
{
ivText = (string)(IvHex);
}

// The caller's array is used as given, so its length must be a valid key size.
byte[] keyBytes = key;

byte[] iv = new byte[GetLength(ivText)];
for (int i = 0; i < GetLength(ivText); i++)
{
iv[i] = ToByteValue(GetCharAt(ivText, i));
}

System.Security.Cryptography.SymmetricAlgorithm algorithm = (System.Security.Cryptography.SymmetricAlgorithm)(GetCryptoProvider());

SetCipherMode(algorithm, System.Security.Cryptography.CipherMode.CBC);

System.Security.Cryptography.ICryptoTransform transform = (System.Security.Cryptography.ICryptoTransform)(CreateEncryptor2(algorithm, keyBytes, iv));

System.IO.MemoryStream output = new System.IO.MemoryStream();

System.Security.Cryptography.CryptoStream crypto = new System.Security.Cryptography.CryptoStream(
output,
transform,
System.Security.Cryptography.CryptoStreamMode.Write);

byte[] plain = (byte[])(ToByteArray(input));

WriteStream(crypto, plain, 0, plain.Length);

FlushCryptoStream(crypto);

byte[] result = (byte[])(ToByteArray(output));

CloseStream(output);

CloseStream(crypto);

return result;
}
catch (System.Exception ex)
{
try
{
ShowMessage(ConcatFourStrings(
StringResources.StringLookup.GetString(2864), stage.ToString(),
StringResources.StringLookup.GetString(618), ex.ToString()));
}
catch {}
}

return new byte[1];
} //EncryptStreamWithKey

[MethodImpl(MethodImplOptions.NoInlining)]
public byte[] DecryptFileToBytes(string path, bool alternate)
{
System.IO.FileStream input = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

byte[] buffer = new byte[GetStreamLength(input)];

ReadStream(input, buffer, 0, buffer.Length);

System.IO.MemoryStream memory = new System.IO.MemoryStream();

WriteStream(memory, buffer, 0, buffer.Length);

CloseStream(input);

// Decryption uses the same key/IV pair choice as encryption, so the alternate flag must match the
// one used to encrypt.
return DecryptStream(memory, alternate);
} //DecryptFileToBytes

[MethodImpl(MethodImplOptions.NoInlining)]
public byte[] DecryptStream(System.IO.MemoryStream input, bool alternate)
{
try
{
string keyText = (string)(SourceHex);
string ivText = (string)(KeyHex);
if (alternate)
{
keyText = (string)(AltHex);
ivText = (string)(IvHex);
}

byte[] key = new byte[GetLength(keyText)];
for (int i = 0; i < GetLength(keyText); i++)
{
key[i] = ToByteValue(GetCharAt(keyText, i));
}

byte[] iv = new byte[GetLength(ivText)];
for (int i = 0; i < GetLength(ivText); i++)
{
iv[i] = ToByteValue(GetCharAt(ivText, i));
}

System.Security.Cryptography.SymmetricAlgorithm algorithm = (System.Security.Cryptography.SymmetricAlgorithm)(GetCryptoProvider());

SetCipherMode(algorithm, System.Security.Cryptography.CipherMode.CBC);

// The decryptor runs in write mode, just like encryption: ciphertext is written in and plaintext
// is collected from the output stream.
System.Security.Cryptography.ICryptoTransform transform = (System.Security.Cryptography.ICryptoTransform)(CreateDecryptor2(algorithm, key, iv));

System.IO.MemoryStream output = new System.IO.MemoryStream();

System.Security.Cryptography.CryptoStream crypto = new System.Security.Cryptography.CryptoStream(
output,
transform,
System.Security.Cryptography.CryptoStreamMode.Write);

byte[] encrypted = (byte[])(ToByteArray(input));

WriteStream(crypto, encrypted, 0, encrypted.Length);

FlushCryptoStream(crypto);

byte[] result = (byte[])(ToByteArray(output));

CloseStream(output);

CloseStream(crypto);

return result;
}
catch {}

// As with the encrypt methods, failure yields a one-byte array, and DecryptFileToString would then
// decode that single byte as text.
return new byte[1];
} //DecryptStream
}//class AesHexCipher
}
