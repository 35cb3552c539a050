/*
 * Derives a machine-bound code from hardware identifiers and reads and writes small records
 * through Win32 file calls. ComputeMachineKey takes an override or a hardware value (BIOS, then
 * disk, then CPU), adds a resource suffix and optional KeyPrefix, encrypts it with EncryptString
 * and reshapes the result into a grouped code; BuildLicenseKey applies the same reshaping to a
 * fixed resource string. Most hardware getters cache their result in static fields behind a loaded
 * flag, so the first call in a process fixes the value. GetMacAddress also fills knownMacKeys, so
 * IsKnownMac only sees adapters after GetMacAddress has run.
 */
namespace Licensing
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Management;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text;
    using App.Resources;

    partial class ActivationLicenseProvider : System.ComponentModel.LicenseProvider
    {
        /// <summary>
        /// Encrypts the UTF-16 bytes of code in CBC mode with the algorithm from
        /// ResourceDecryptor.CreateAlgorithm and returns Base64. Key and IV are the same on every
        /// call, so equal input always gives equal output, which lets ComputeMachineKey reproduce
        /// the same key on each run.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static string EncryptString(String code)
        {
            var key = new byte[32]; // placeholder key
            var iv = new byte[16];  // placeholder IV
            MemoryStream c = new MemoryStream();
            SymmetricAlgorithm alg = ResourceDecryptor.CreateAlgorithm();
            alg.Mode = CipherMode.CBC;
            ICryptoTransform enc = alg.CreateEncryptor(key, iv);
            CryptoStream cs = new CryptoStream(c, enc, CryptoStreamMode.Write);
            byte[] bytesToCrypt = Encoding.Unicode.GetBytes(code);
            cs.Write(bytesToCrypt, 0, bytesToCrypt.Length);
            // FlushFinalBlock must run before c.ToArray; without it the padded last block would be
            // missing from the returned text.
            cs.FlushFinalBlock();
            byte[] crypt = c.ToArray();
            c.Close();
            cs.Close();
            return Convert.ToBase64String(crypt);
        }

        /// <summary>
        /// Formats a fixed resource string the same way ComputeMachineKey formats the machine
        /// value. With bypassCache true it first recomputes MachineKey, adds KeyPrefix and stores
        /// the result in ActivationToken; with false it only returns the code and changes no state.
        /// </summary>
        internal static string BuildLicenseKey(bool bypassCache)
        {
            if (bypassCache) ComputeMachineKey();
            string fx = ResourceDecryptor.DecryptString(732);
            if (bypassCache && KeyPrefix.Length > 0) fx = KeyPrefix + fx;
            fx = EncryptString(fx);
            byte[] _h = System.Text.Encoding.Unicode.GetBytes(fx);
            fx = "";
            // Only the first 16 bytes of the UTF-16 encoding are used, which are the first 8
            // Base64 characters, each followed by a zero byte because Base64 characters are ASCII;
            // the loop needs at least 8 characters or indexing throws.
            for (int _i = 0; _i < 16; _i++) fx += _h[_i].ToString(ResourceDecryptor.DecryptString(716));
            fx = ResourceDecryptor.DecryptString(736) + fx + ResourceDecryptor.DecryptString(740);
            // Each Insert works on the string already lengthened by the previous one, so later
            // offsets count the separators added before them; reordering these four lines moves
            // the groups, and a string shorter than an offset throws.
            fx = fx.Insert(9, ResourceDecryptor.DecryptString(368));
            fx = fx.Insert(14, ResourceDecryptor.DecryptString(368));
            fx = fx.Insert(19, ResourceDecryptor.DecryptString(368));
            fx = fx.Insert(24, ResourceDecryptor.DecryptString(368));
            if (bypassCache) ActivationToken = fx;
            return fx;
        }

        /// <summary>
        /// Rebuilds MachineKey from scratch and returns it. The fallbacks run only when a getter
        /// throws; a value returned by an earlier getter, even an empty one, is used as is.
        /// </summary>
        internal static string ComputeMachineKey()
        {
            MachineKey = "";
            // A null override or one shorter than 29 characters is ignored and the hardware chain
            // is used instead.
            if (overrideMachineKey != null && overrideMachineKey.Length >= 29)MachineKey = overrideMachineKey;
            else
            {
                try
                {
                    MachineKey = GetBiosSerial();
                }
                catch
                {
                    try
                    {
                        MachineKey = GetDiskSerial();
                    }
                    catch
                    {
                        
                        try
                        {
                            MachineKey = GetCpuIdentity();
                        }
                        catch
                        {
                            // When all three getters throw, the key is built from the suffix and
                            // prefix alone, so every such machine gets the same key.
                            MachineKey = "";
                        }
                    }
                }
            }          
            // The suffix and then the prefix are added whether the value came from the override,
            // the hardware or nothing, so a changed KeyPrefix changes every resulting key.
            MachineKey += ResourceDecryptor.DecryptString(744);
            if (KeyPrefix.Length > 0) MachineKey = KeyPrefix + MachineKey;
            MachineKey = EncryptString(MachineKey);
            // Same reshaping as in BuildLicenseKey: 16 formatted bytes, wrapped in the two
            // resource strings, then four separators inserted.
            byte[] _h = System.Text.Encoding.Unicode.GetBytes(MachineKey);
            MachineKey = "";
            for (int _i = 0; _i < 16; _i++) MachineKey += _h[_i].ToString(ResourceDecryptor.DecryptString(716));
            MachineKey = ResourceDecryptor.DecryptString(736) + MachineKey + ResourceDecryptor.DecryptString(740);
            MachineKey = MachineKey.Insert(9, ResourceDecryptor.DecryptString(368));
            MachineKey = MachineKey.Insert(14, ResourceDecryptor.DecryptString(368));
            MachineKey = MachineKey.Insert(19, ResourceDecryptor.DecryptString(368));
            MachineKey = MachineKey.Insert(24, ResourceDecryptor.DecryptString(368));
            return MachineKey;
        }

        /// <summary>
        /// Returns the byte count from WriteRecord, 33 when WriteFile reports failure, or 0 when
        /// anything throws.
        /// </summary>
        internal static uint TryWriteRecord(string path, string nPath, string data)
        {
            try
            {
                // WriteRecord takes data first, so the arguments are reordered here.
                uint ret = WriteRecord(data, path, nPath);
                return ret;
            }
            catch { return 0; }
        }

        /// <summary>
        /// Turns any failure, including a file that cannot be opened, into an empty string.
        /// </summary>
        internal static string TryReadRecord(string fileName, string nPath)
        {
            try
            {
                return ReadRecord(fileName, nPath);
            }
            catch { return ""; }
        }

        /// <summary>
        /// Builds a KeyStore of the given size and loads the XML into it; errors from FromXmlString
        /// reach the caller.
        /// </summary>
        internal static KeyStore LoadRsaKey(string licenseXml, int size)
        {
            KeyStore rsa = new KeyStore(size);
            rsa.FromXmlString(licenseXml);
            return rsa;
        }

        internal static bool VerifySignature(KeyStore p, byte[] sig, byte[] data)
        {
            return p.Verify(sig, data);
        }

        /// <summary>
        /// Reads the whole file into one array. The length is narrowed to int and used as the
        /// buffer size; an empty file gives an empty array.
        /// </summary>
        internal static byte[] ReadFileBytes(string filename)
        {
            byte[] buffer;
            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                int offset = 0;
                long file_size = stream.Length;
                int count = (int)file_size;
                buffer = new byte[count];
                int bytes_read;
                
                // Read may return fewer bytes than asked, so the loop keeps reading at the
                // advanced offset until count reaches zero.
                while (count > 0)
                {
                    bytes_read = stream.Read(buffer, offset, count);
                    offset += bytes_read;
                    count -= bytes_read;
                }
            }

            return buffer;
        }

        public static void WriteFileBytes(string filename, byte[] data)
        {
            // FileMode.Create replaces any existing file; FileShare.Read lets other readers open
            // it while writing.
            using (FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                stream.Write(data, 0, data.Length);
            }
        }

        static string ReadRecord(string fileName, string nPath)
        {
            // Opens the file built from fileName, a resource separator and nPath with GENERIC_READ
            // (0x80000000), FILE_SHARE_READ (1) and OPEN_EXISTING (3).
            uint handle = CreateFile(fileName + ResourceDecryptor.DecryptString(316) + nPath, 0x80000000, 1u, IntPtr.Zero, 3u, 0u, IntPtr.Zero);
            // uint.MaxValue is INVALID_HANDLE_VALUE seen as an unsigned 32-bit value; any other
            // handle is read.
            if (handle != uint.MaxValue)
            {
                uint size = GetFileSize(handle, IntPtr.Zero);
                byte[] buffer = new byte[size];
                uint bytesRead = 0;
                ReadFile(handle, buffer, size, ref bytesRead, IntPtr.Zero);
                CloseHandle(handle);
                // Decodes the whole buffer sized from GetFileSize as ASCII, so bytes above 127
                // turn into replacement characters.
                return Encoding.ASCII.GetString(buffer, 0, buffer.Length);
            }
            // Failure to open throws with the file name, which TryReadRecord turns into "".
            throw new Exception(fileName);
        }

        static uint WriteRecord(string data, string path, string nPath)
        {
            uint bytesWritten = 0;
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            // Opens with GENERIC_WRITE (0x40000000), FILE_SHARE_WRITE (2) and CREATE_ALWAYS (2),
            // so an existing file is truncated; data is written as ASCII.
            uint handle = CreateFile(path + ResourceDecryptor.DecryptString(316) + nPath, 0x40000000, 2u, IntPtr.Zero, 2u, 0u, IntPtr.Zero);
            // The handle is not checked first; an invalid one makes WriteFile return false, which
            // ends in 33.
            bool written = WriteFile(handle, buffer, (uint)buffer.Length, ref bytesWritten, IntPtr.Zero);
            CloseHandle(handle);
            if (!written) return 33;
            return bytesWritten;
        }

        /// <summary>
        /// Returns the first non-empty value of one property over the instances of a WMI class,
        /// cached after the first call. The flag is set even when the query throws, so a failure is
        /// not retried within the process.
        /// </summary>
        static string GetCpuIdentity()
        {
            if (cpuIdentityLoaded == false)
            {
                try
                {
                    string result = string.Empty;
                    ManagementClass mc = new ManagementClass(ResourceDecryptor.DecryptString(748));
                    ManagementObjectCollection mi = mc.GetInstances();
                    foreach (ManagementObject mo in mi)
                    {
                        // Instances whose property is missing or null throw inside the inner try
                        // and are skipped; an empty value keeps the loop going.
                        if (result == string.Empty)
                        {
                            try
                            {
                                result = mo.Properties[ResourceDecryptor.DecryptString(752)].Value.ToString();
                                if (result.Length == 0) result = string.Empty;
                                else break;
                            }
                            catch
                            { }
                        }
                    }
                    cpuIdentity = result;
                }
                catch
                { }
                cpuIdentityLoaded = true;
            }
            if (cpuIdentity == string.Empty) cpuIdentity = "";
            return cpuIdentity;
        }

        /// <summary>
        /// Joins three properties of one WMI class into a single string. The flag is set before the
        /// query, so a failure is cached and not retried.
        /// </summary>
        static string GetBiosSerial()
        {
            if (biosSerialLoaded == false)
            {
                biosSerialLoaded = true;
                try
                {
                    ManagementObjectCollection mi = GetWmiInstances(ResourceDecryptor.DecryptString(756));
                    // Each ReadWmiProperty call takes the first instance that yields its property,
                    // so with several instances the three parts can come from different ones.
                    biosSerial = ReadWmiProperty(mi, ResourceDecryptor.DecryptString(760)) +
                        ReadWmiProperty(mi, ResourceDecryptor.DecryptString(764)) +
                        ReadWmiProperty(mi, ResourceDecryptor.DecryptString(768));
                }
                catch
                { }
                if (biosSerial == string.Empty) biosSerial = "";
            }
            return biosSerial;
        }

        /// <summary>
        /// Uses the first adapter from ReadAdapterInfo; when that is empty, falls back to the first
        /// WMI instance whose boolean property 776 is true and whose property 780 is non-empty,
        /// upper-cased with the separator removed. The result is cached, failures included.
        /// </summary>
        static string GetMacAddress2()
        {
            if (cachedMacAddressLoaded == false)
            {
                try
                {
                    string result = ReadAdapterInfo();
                    if (result.Length == 0)
                    {
                        result = string.Empty;
                        ManagementClass mc = new ManagementClass(ResourceDecryptor.DecryptString(772));
                        ManagementObjectCollection moc = mc.GetInstances();
                        foreach (ManagementObject mo in moc)
                        {
                            // Once a value is found the loop stops, so only the first qualifying
                            // instance counts.
                            if (result != string.Empty) break;
                            try
                            {
                                if (mo[ResourceDecryptor.DecryptString(776)] != null && (bool)mo[ResourceDecryptor.DecryptString(776)] == true && mo[ResourceDecryptor.DecryptString(780)] != null && mo[ResourceDecryptor.DecryptString(780)].ToString().Length > 0)
                                {
                                    result = mo[ResourceDecryptor.DecryptString(780)].ToString().ToUpper();
                                    result = result.Replace(ResourceDecryptor.DecryptString(316), "");
                                }
                            }
                            catch
                            { }
                        }
                    }
                    cachedMacAddress = result;
                }
                catch
                {
                }
                cachedMacAddressLoaded = true;
            }
            if (cachedMacAddress == string.Empty) cachedMacAddress = "";
            return cachedMacAddress;
        }

        /// <summary>
        /// True only when knownMacKeys holds mac; it is empty of an adapter's key until
        /// GetMacAddress has processed that adapter.
        /// </summary>
        internal static bool IsKnownMac(string mac)
        {
            if (knownMacKeys.Contains(mac)) return true;
            return false;
        }

        /// <summary>
        /// Collects matching adapter IDs from a WMI query, then walks Ethernet interfaces that
        /// support IPv4. For each it records a short hash key in knownMacKeys, and among those also
        /// in the WMI list picks the one with the lowest IPv4 index. The chosen address is returned
        /// as pairs joined by a separator; with no match or on any exception it falls back to
        /// GetMacAddress2.
        /// </summary>
        static string GetMacAddress()
        {
            if (macAddressLoaded == false)
            {
                try
                {
                    List<string> ll = new List<string>();
                    ManagementObjectSearcher win32NerworkAdapters = new ManagementObjectSearcher(ResourceDecryptor.DecryptString(784));
                    foreach (ManagementObject oReturn in win32NerworkAdapters.Get())
                    {
                        if (oReturn[ResourceDecryptor.DecryptString(788)].ToString().Contains(ResourceDecryptor.DecryptString(792)))
                        {
                            // The separator is removed from each ID so it can be matched against
                            // madr at the Contains check below.
                            string id = oReturn[ResourceDecryptor.DecryptString(796)].ToString().Replace(ResourceDecryptor.DecryptString(316), "");
                            ll.Add(id);
                        }
                    }
                    string retMac = "";
                    int nMinIx = Int32.MaxValue;
                    string xmac = "";
                    foreach (System.Net.NetworkInformation.NetworkInterface ni in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if ((ni.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet ||
                            ni.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.FastEthernetFx ||
                            ni.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.FastEthernetT))
                            if (ni.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4))
                            {
                                string madr = ni.GetPhysicalAddress().ToString();
                                try
                                {
                                    if (madr != null && madr.Length > 0)
                                    {
                                        xmac = "";
                                        if (madr.Length > 0)
                                        {
                                            // Splits the hex address into two-character pairs
                                            // joined by the separator; for madr "001122334455"
                                            // there are 6 pairs and 5 separators.
                                            for (int l = 0; l < madr.Length / 2; l++)
                                            {
                                                if (l > 0) xmac += ResourceDecryptor.DecryptString(368);
                                                xmac += madr.Substring(l * 2, 2);
                                            }
                                            // The key is hash bytes 3 and 11 formatted and
                                            // concatenated, so ComputeHash must return at least 12
                                            // bytes.
                                            byte[] key2 = ResourceDecryptor.ComputeHash(Encoding.Unicode.GetBytes(xmac));
                                            string key;
                                            key = key2[3].ToString(ResourceDecryptor.DecryptString(716));
                                            key += key2[11].ToString(ResourceDecryptor.DecryptString(716));
                                            // If Add throws, for example for a key already
                                            // present, the catch skips only this key and the index
                                            // check below still runs.
                                            knownMacKeys.Add(key, key);
                                        }
                                    }
                                }
                                catch { }
                                if (ll.Contains(madr))
                                {
                                    System.Net.NetworkInformation.IPv4InterfaceProperties ipv4 = ni.GetIPProperties().GetIPv4Properties();
                                    // nMinIx starts at Int32.MaxValue, so the first matching
                                    // adapter is always taken and later ones replace it only with
                                    // a smaller index.
                                    if (ipv4 != null && ipv4.Index < nMinIx)
                                    {
                                        nMinIx = ipv4.Index;
                                        retMac = madr;
                                    }
                                }
                            }
                    }
                    xmac = "";
                    if (retMac.Length > 0)
                    {
                        for (int l = 0; l < retMac.Length / 2; l++)
                        {
                            if (l > 0) xmac += ResourceDecryptor.DecryptString(368);
                            xmac += retMac.Substring(l * 2, 2);
                        }
                        // Only a successful adapter match is cached in this form; otherwise
                        // GetMacAddress2's format is used.
                        macAddress = xmac;
                    }
                    else
                        macAddress = GetMacAddress2();
                }
                catch
                {
                    macAddress = GetMacAddress2();
                }
                macAddressLoaded = true;
                if (macAddress == string.Empty) macAddress = "";
            }
            return macAddress;
        }

        /// <summary>
        /// Returns the named property of the first instance of a WMI class whose value converts to
        /// text, or "" on any failure. The loop stops at the first conversion that succeeds, even
        /// when the text is empty; a null value throws in ToString and moves to the next instance.
        /// </summary>
        internal static string QueryWmiProperty(string cName, string prop)
        {
            string result = "";
            try
            {
                ManagementClass mc = new ManagementClass(cName);
                ManagementObjectCollection mi = mc.GetInstances();
                foreach (ManagementObject mo in mi)
                {
                    if (result == "")
                    {
                        try
                        {
                            result = mo[prop].ToString();
                            break;
                        }
                        catch
                        {
                            result = "";
                        }
                    }
                }
            }
            catch
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Same first-match rule as QueryWmiProperty, but over a collection the caller already has,
        /// so several properties can be read from one query.
        /// </summary>
        internal static string ReadWmiProperty(ManagementObjectCollection mi, string prop)
        {
            string result = "";
            try
            {
                foreach (ManagementObject mo in mi)
                {
                    if (result == "")
                    {
                        try
                        {
                            result = mo[prop].ToString();
                            break;
                        }
                        catch
                        {
                            result = "";
                        }
                    }
                }
            }
            catch
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Unlike the helpers above, this lets WMI exceptions reach the caller, which GetBiosSerial
        /// and GetBoardSerial catch.
        /// </summary>
        internal static ManagementObjectCollection GetWmiInstances(string cName)
        {
            ManagementClass mc = new ManagementClass(cName);
            return mc.GetInstances();
        }

        /// <summary>
        /// Joins four properties of one WMI class, cached after the first call; the flag is set
        /// first, so a failure is cached as "".
        /// </summary>
        static string GetBoardSerial()
        {
            if (boardSerialLoaded == false)
            {
                try
                {
                    boardSerialLoaded = true;
                    ManagementObjectCollection mi = GetWmiInstances(ResourceDecryptor.DecryptString(800));
                    boardSerial = ReadWmiProperty(mi, ResourceDecryptor.DecryptString(764)) +
                        ReadWmiProperty(mi, ResourceDecryptor.DecryptString(804)) +
                        ReadWmiProperty(mi, ResourceDecryptor.DecryptString(808)) +
                        ReadWmiProperty(mi, ResourceDecryptor.DecryptString(812));
                }
                catch
                {
                    boardSerial = "";
                }
            }
            return boardSerial;
        }

        /// <summary>
        /// Caches one property of a WMI class; QueryWmiProperty already returns "" on failure.
        /// </summary>
        static string GetSystemIdentity()
        {
            if (hasSerialText == false)
            {
                try
                {
                    hasSerialText = true;
                    serialText = QueryWmiProperty(ResourceDecryptor.DecryptString(816), ResourceDecryptor.DecryptString(768));
                }
                catch
                {
                    serialText = "";
                }
            }
            return serialText;
        }

        /// <summary>
        /// Returns the trimmed serial of the first listed device whose entry in a second query has
        /// a usable value, cached after the first call. Failures and no match both leave "" cached,
        /// so later calls do not retry.
        /// </summary>
        static string GetDiskSerial()
        {
            if (diskSerialLoaded == true) return diskSerial;
            diskSerialLoaded = true;
            diskSerial = "";
            try
            {
                System.Collections.ArrayList devices = new System.Collections.ArrayList();
                ManagementObjectSearcher searcher = new
ManagementObjectSearcher(ResourceDecryptor.DecryptString(820));
                foreach (ManagementObject obj in searcher.Get())
                {
                    // Keeps only objects with both properties set and whose property 828 matches
                    // neither excluded resource string; the order found decides which device is
                    // tried first.
                    if (obj[ResourceDecryptor.DecryptString(824)] != null && obj[ResourceDecryptor.DecryptString(828)] != null)
                        if (obj[ResourceDecryptor.DecryptString(828)].ToString() != ResourceDecryptor.DecryptString(832) && obj[ResourceDecryptor.DecryptString(828)].ToString() != ResourceDecryptor.DecryptString(836))
                            devices.Add(obj[ResourceDecryptor.DecryptString(824)].ToString());
                }
                searcher = new ManagementObjectSearcher(ResourceDecryptor.DecryptString(840));
                ManagementObjectCollection col = searcher.Get();
                foreach (string dev in devices)
                {
                    foreach (ManagementObject obj in col)
                    {
                        if (obj[ResourceDecryptor.DecryptString(844)] != null)
                        {
                            string id = obj[ResourceDecryptor.DecryptString(844)].ToString();
                            if (id == dev)
                                if (obj[ResourceDecryptor.DecryptString(768)] != null)
                                {
                                    object name = obj[ResourceDecryptor.DecryptString(768)];
                                    // An empty value or one starting with control character 31
                                    // ends the search for this device and moves to the next
                                    // device.
                                    if (name == null || name.ToString() == string.Empty || name.ToString()[0] == Convert.ToChar(31))
                                        break;
                                    diskSerial = name.ToString().Trim();
                                    return diskSerial;
                                }
                        }
                    }
                }
            }
            catch
            {
                diskSerial = "";
            }
            return "";
        }

        /// <summary>
        /// Serial of the first disk drive WMI returns, trimmed and cached; "" when none is
        /// readable.
        /// </summary>
        static string GetDiskSerial2()
        {
            if (diskLoaded == false)
            {
                diskLoaded = true;
                diskSerial2 = QueryWmiProperty("Win32_DiskDrive", "SerialNumber").Trim();
            }
            return diskSerial2;
        }

        /// <summary>
        /// UUID of the first computer system product instance, cached after the first call.
        /// </summary>
        static string GetDeviceId()
        {
            if (deviceIdLoaded == false)
            {
                deviceIdLoaded = true;
                deviceId = QueryWmiProperty("Win32_ComputerSystemProduct", "UUID");
            }
            return deviceId;
        }

        /// <summary>
        /// The first network adapter's address from GetAdaptersInfo, as upper-case hex digits with
        /// no separators; "" when there is none.
        /// </summary>
        static string ReadAdapterInfo()
        {
            long size = 0;
            // The first call, with no buffer, only reports the size needed; the second fills the
            // allocated buffer.
            GetAdaptersInfo(IntPtr.Zero, ref size);
            if (size <= 0) return "";
            IntPtr buffer = Marshal.AllocHGlobal((int)size);
            try
            {
                if (GetAdaptersInfo(buffer, ref size) != 0) return "";
                // IP_ADAPTER_INFO: Next, ComboIndex, AdapterName[260], Description[132],
                // AddressLength, Address[8].
                int addressOffset = IntPtr.Size + 4 + 260 + 132;
                // On a 64-bit process IntPtr.Size is 8, so AddressLength sits at offset 404 and
                // the address bytes start at 408; on 32-bit they are 400 and 404. The length is
                // capped at 8, the size of Address, so for a length of 6 the result is 12 hex
                // digits. Only the first adapter in the list is read.
                int length = Math.Min(Marshal.ReadInt32(buffer, addressOffset), 8);
                string result = "";
                for (int i = 0; i < length; i++) result += Marshal.ReadByte(buffer, addressOffset + 4 + i).ToString("X2");
                return result;
            }
            finally
            {
                // Freed in finally so the early return on a failed second call does not leak the
                // buffer.
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// True only when blockedKeys contains the given value.
        /// </summary>
        internal static bool IsBlockedKey(string mac)
        {
            if (blockedKeys.Contains(mac)) return true;
            return false;
        }
    }
}
