using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Management;
using System.Net.NetworkInformation;
using CookComputing.XmlRpc;

namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        internal class DefaultSettings
        {
            private const uint IOCTL_STORAGE_QUERY_PROPERTY = 0x2D1400;

            /// <summary>
            /// Returns the serial number of the first physical drive that reports one.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string GetDiskSerialNumber()
            {
                try
                {
                    // Drives 0 to 15 are probed in order, and the first one that reports a
                    // non-empty serial number wins. Drives that cannot be opened or queried are
                    // skipped.
                    for (int drive = 0; drive < 16; drive++)
                    {
                        IntPtr hDrive;
                        // On NT-family systems each physical drive is opened by number with
                        // read/write sharing and open-existing. Other platforms use a single fixed
                        // path with no sharing.
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        {
                            hDrive = CreateFile(StringResources.StringLookup.GetString(4538) + drive.ToString(), 0, 3,
                                   IntPtr.Zero, 3, 0, IntPtr.Zero);
                        }
                        else
                        {
                            hDrive = CreateFile(StringResources.StringLookup.GetString(4576), 0, 0,
                                   IntPtr.Zero, 1, 0, IntPtr.Zero);
                        }
                        // A handle value of -1 is INVALID_HANDLE_VALUE, so this drive could not be
                        // opened and the next one is tried.
                        if (hDrive.ToInt32() == -1)
                        {
                            CloseHandle(hDrive);
                            continue;
                        }

                        StoragePropertyQuery query = new StoragePropertyQuery();
                        query.PrimaryHandle = PropertyId.StorageDeviceProperty;
                        query.SecondaryHandle = QueryType.PropertyStandardQuery;
                        // The query size is passed to DeviceIoControl as the input buffer length,
                        // so it must match the marshalled struct.
                        uint querySize = (uint)Marshal.SizeOf(typeof(StoragePropertyQuery));
                        IntPtr queryP = Marshal.AllocHGlobal((Int32)querySize);
                        Marshal.StructureToPtr(query, queryP, true);

                        // The descriptor and the strings it points to must fit in these 1024
                        // bytes.
                        IntPtr clusterP = Marshal.AllocHGlobal(1024);
                        uint bytesReturned = 0;
                        string sYYa = null;

                        bool result = DeviceIoControl(hDrive,
                                               IOCTL_STORAGE_QUERY_PROPERTY,
                                               queryP,
                                               querySize,
                                               clusterP,
                                               1024,
                                               ref bytesReturned,
                                               IntPtr.Zero);

                        if (result)
                        {
                            // The descriptor sits at the start of the output buffer. Its offsets
                            // are byte counts from that start, not pointers.
                            StorageDeviceDescriptor descriptor = (StorageDeviceDescriptor)Marshal.PtrToStructure(clusterP, typeof(StorageDeviceDescriptor));
                            long baseAddress = clusterP.ToInt64();
                            sYYa = string.Empty;
                            // An offset of zero means the device gives no serial number, so the
                            // result stays empty and the loop moves on.
                            if (descriptor.Revision != 0)
                            {
                                sYYa = Marshal.PtrToStringAnsi(new IntPtr(baseAddress + descriptor.Revision));
                            }
                            // Both buffers and the handle are released before the early return,
                            // matching the release at the end of each pass.
                            if (sYYa != null && sYYa.Length > 0)
                            {
                                Marshal.FreeHGlobal(clusterP);
                                Marshal.FreeHGlobal(queryP);
                                CloseHandle(hDrive);
                                return sYYa;
                            }
                        }
                        Marshal.FreeHGlobal(clusterP);
                        Marshal.FreeHGlobal(queryP);
                        CloseHandle(hDrive);
                    }

                }
                catch
                {
                }
                // This value is returned when no drive reports a serial number or when any step
                // throws.
                return StringResources.StringLookup.GetString(4604);
            }

            [DllImport("kernel32.dll")]
            private static extern IntPtr CreateFile(
        string filename,                    // file name
        uint desiredAccess,                 // access mode
        int shareMode,                      // share mode
        IntPtr attributes,                  // SD
        int creationDisposition,            // how to create
        int flagsAndAttributes,             // file attributes
        IntPtr templateFile);               // handle to template file
            [DllImport("kernel32.dll")]
            private static extern Boolean CloseHandle(IntPtr hObject);
            [DllImport("kernel32.dll", SetLastError = true)]
            internal static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode,
                IntPtr lpInBuffer, uint nInBufferSize,
                [Out] IntPtr lpOutBuffer, uint nOutBufferSize,
                ref uint lpBytesReturned, IntPtr lpOverlapped);
        }

        internal partial class ConfigurationSource
        {
            private const int BUFFER_OVERFLOW = 111;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string[] GetAdapterAddresses()
            {
                List<string> list = new List<string>();
                string text = string.Empty;
                try
                {
                    IntPtr intPtr = IntPtr.Zero;
                    long num = Marshal.SizeOf(typeof(AdapterInfo));//IP_ADAPTER_INFO   
                    intPtr = Marshal.AllocHGlobal(new IntPtr(num));
                    // On return, num holds the buffer size the call needs.
                    int num2 = GetAdaptersInfo(intPtr, ref num);

                    // Error 111 means the single-struct buffer was too small. The buffer is grown
                    // to the size reported in num and the call is retried once.
                    if (num2 == BUFFER_OVERFLOW) //Original memory space is not enough to put an adapter structure   
                    {
                        intPtr = Marshal.ReAllocHGlobal(intPtr, new IntPtr(num));
                        num2 = GetAdaptersInfo(intPtr, ref num);
                    }
                    if (num2 == 0)
                    {
                        IntPtr intPtr2 = intPtr;
                        // Adapters form a linked list through Next, and a zero pointer ends the
                        // list.
                        while (intPtr2 != IntPtr.Zero)
                        {
                            text = string.Empty;
                            AdapterInfo adapterInfo = (AdapterInfo)Marshal.PtrToStructure(intPtr2, typeof(AdapterInfo));

                            int i = 0;
                            // Only the first AddressLength bytes of Address are meaningful. Each
                            // byte is formatted and appended to the text without a separator.
                            while (i < adapterInfo.FieldFlags)
                            {
                                text += adapterInfo.Address[i].ToString(StringResources.StringLookup.GetString(3158));
                                i++;
                            }
                            list.Add(text);
                            intPtr2 = adapterInfo.HandleValue;
                        }
                    }
                    Marshal.FreeHGlobal(intPtr);
                }
                catch
                {
                }
                // On any failure the list gathered so far is returned, which may be empty.
                return list.ToArray();
            }
        }

        internal sealed partial class ContentProvider
        {
            private KeyHolder keyHolder;
            private byte[] randomKey = new Byte[0];
            private string licenseText = "";
            private bool isLoaded;

            public ContentProvider()
            {
                try
                {
                    // A fresh 32-byte random key is made here, so randomKey is filled even when no
                    // licence file is read later.
                    System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
                    randomKey = new Byte[32];
                    rng.GetBytes(randomKey);
                    keyHolder = new KeyHolder();
                    isLoaded = false;
                }
                catch { }
            }

            internal void LoadLicenseFile(String fileName)
            {
                string[] sourceArray = null;
                try
                {
                    // Open file   

                    Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    System.IO.BinaryReader br = new BinaryReader(stream);
                    bool flag = false;

                    // A leading Int32 of 32 marks the binary layout. Any other value makes the
                    // file be reread below as text.
                    if (br.ReadInt32() == 32)
                    {
                        // The order of the reads matters. The first length only sizes a zeroed
                        // array. The second length prefixes the key bytes that follow it.
                        SetKey(new Byte[br.ReadInt32()]);
                        SetKey(br.ReadBytes(br.ReadInt32()));
                        flag = true;
                        isLoaded = true;
                    }

                    br.Close();
                    stream.Close();
                    // Text layout: a Base64 key, then '|', then the licence text. A missing '|' or
                    // bad Base64 throws into the catch, which leaves the random key in place.
                    if (!flag)
                    {
                        isLoaded = false;
                        using (StreamReader sr = new StreamReader(fileName))
                        {
                            string data = sr.ReadToEnd();
                            sourceArray = data.Split('|');
                            randomKey = Convert.FromBase64String(sourceArray[0]);
                            licenseText = sourceArray[1];
                            keyHolder = new KeyHolder();
                            ImportXml(GetKeyHolder(), licenseText);
                            // If the stored licence text differs in length from one built for this
                            // machine, it is replaced by a freshly built one.
                            if (GetLength(licenseText) != GetLength(ExportXml(GetKeyHolder(), false)))
                            {
                                licenseText = (string)ExportXml(GetKeyHolder(), true);
                            }
                        }
                    }
                }
                catch { }
            }
        }
    }
}
