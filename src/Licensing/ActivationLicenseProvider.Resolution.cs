using System;
using System.Collections;
using System.ComponentModel;
using System.Numerics;
using System.ServiceModel;
using System.Xml;
using App.Resources;
using LicensingClient;
using LicensingCore;

namespace Licensing
{
    internal partial class ActivationLicenseProvider : System.ComponentModel.LicenseProvider
    {
        /// <summary>
        /// Checks the licence file: its signature against the embedded key, then its fields. A
        /// valid licence becomes CurrentState and gives an ActivationLicense, unless it is past its
        /// expiry date. Anything else records the refusal and gives null, so LicenseManager throws
        /// LicenseException. Nothing is thrown from here, since GetLicense clears its guard only
        /// when this returns. The callers pass the flags, licenseKey and licenseData as false,
        /// empty and null: no other form of licence is read.
        /// </summary>
        internal System.ComponentModel.License ResolveLicense(LicenseContext context, Type type, object instance, bool allowExceptions,
            bool refresh, bool activate, bool trial, string fileSuffix, string licenseKey, byte[] licenseData, bool fromAssembly, bool quiet, bool keepSession)
        {
            LicenseEventSource source = LicenseEventSource.GetInstance();
            try
            {
                byte[] data = licenseData ?? ReadFileBytes(GetLicenseFilePath(fileSuffix));
                LicenseData2 license = new LicenseData2();
                if (LicenseData2.LoadKeys(data) && license.ParseLicense(data))
                {
                    if (license.HasExpiry && DateTime.Now > license.ExpiryDate)
                    {
                        source.SetResult(LicenseResult.Expired);
                        return null;
                    }
                    CurrentState = license;
                    source.SetResult(LicenseResult.Licensed);
                    return new ActivationLicense(this, "");
                }
            }
            catch
            {
            }
            CurrentState = null;
            source.SetResult(LicenseResult.Unlicensed);
            return null;
        }

        /// <summary>Runs the licence check again and records its outcome.</summary>
        internal static void RefreshLicenseState(bool allowExceptions)
        {
            new ActivationLicenseProvider().ResolveLicense(null, typeof(ActivationLicenseProvider), null, allowExceptions, true, false, false, "", "", null, false, false, false);
        }

        /// <summary>Stores the usage counters beside the licence file, as a record named after the type.</summary>
        internal static void SaveLicenseState(ref LicenseData state, Type type)
        {
            string text = state.MajorVersion + ";" + state.IssueDate.Ticks + ";" + state.Seats + ";" + state.LastCheckDate.Ticks;
            TryWriteRecord(GetLicenseFilePath(""), type.Name, text);
        }

        internal static bool BytesMatchAt(byte[] a, byte[] b, int offsetA, int offsetB, int count)
        {
            if (a.Length < offsetA + count || b.Length < offsetB + count) return false;
            for (int i = 0; i < count; i++)
            {
                if (a[offsetA + i] != b[offsetB + i]) return false;
            }
            return true;
        }

        internal delegate void ActivationSettings(object sender, ActivateCompletedEventArgs e);

        [ServiceContract]
        internal interface ILicenseService
        {
            [OperationContract]
            byte[] Heartbeat(byte[] request);
        }

        /// <summary>The usage counters the lock timers keep: launches, last use, days used, last day counted.</summary>
        internal struct LicenseData
        {
            internal int MajorVersion;
            internal DateTime IssueDate;
            internal int Seats;
            internal DateTime LastCheckDate;
        }

        /// <summary>The placeholders that licence messages carry for the counters filled in.</summary>
        internal static class LicenseConfig
        {
            internal const string ServerUrlKey = "{daysUsed}";
            internal const string SignatureKey = "{daysAllowed}";
            internal const string ProxyKey = "{daysLeft}";
            internal const string BuildKey = "{launches}";
            internal const string ReleaseKey = "{launchesAllowed}";
            internal const string ChecksumKey = "{launchesLeft}";
            internal const string StartDateKey = "{expiryDate}";
            internal const string LastCheckKey = "{now}";
        }

        /// <summary>An unsigned big-endian number, as RSA key parts and blocks are written.</summary>
        internal class KeyBlob
        {
            private readonly BigInteger value;

            public KeyBlob(byte[] bigEndian)
            {
                byte[] littleEndian = new byte[bigEndian.Length + 1];
                for (int i = 0; i < bigEndian.Length; i++) littleEndian[i] = bigEndian[bigEndian.Length - 1 - i];
                value = new BigInteger(littleEndian);
            }

            private KeyBlob(BigInteger value)
            {
                this.value = value;
            }

            public byte[] ToByteArray()
            {
                byte[] littleEndian = value.ToByteArray();
                int length = littleEndian.Length;
                if (length > 1 && littleEndian[length - 1] == 0) length--;
                byte[] bigEndian = new byte[length];
                for (int i = 0; i < length; i++) bigEndian[i] = littleEndian[length - 1 - i];
                return bigEndian;
            }

            public KeyBlob ModPow(KeyBlob exponent, KeyBlob modulus)
            {
                return new KeyBlob(BigInteger.ModPow(value, exponent.value, modulus.value));
            }

            public static bool operator >=(KeyBlob a, KeyBlob b) => a.value >= b.value;

            public static bool operator <=(KeyBlob a, KeyBlob b) => a.value <= b.value;
        }

        internal partial class KeyStore
        {
            /// <summary>DigestInfo header of an MD5 hash in a PKCS #1 v1.5 signature block.</summary>
            private static readonly byte[] Md5DigestInfo = { 0x30, 0x20, 0x30, 0x0c, 0x06, 0x08, 0x2a, 0x86, 0x48, 0x86, 0xf7, 0x0d, 0x02, 0x05, 0x05, 0x00, 0x04, 0x10 };

            /// <summary>
            /// True when signature is the PKCS #1 v1.5 (block type 1) signature of data's hash
            /// under this public key.
            /// </summary>
            internal bool Verify(byte[] data, byte[] signature)
            {
                byte[] block = EncryptRaw(signature);
                byte[] hash = ResourceDecryptor.ComputeHash(data);
                byte[] expected = new byte[KeySizeBytes];
                int digestStart = KeySizeBytes - hash.Length - Md5DigestInfo.Length;
                expected[1] = FormatOne;
                for (int i = 2; i < digestStart - 1; i++) expected[i] = 0xff;
                Array.Copy(Md5DigestInfo, 0, expected, digestStart, Md5DigestInfo.Length);
                Array.Copy(hash, 0, expected, KeySizeBytes - hash.Length, hash.Length);
                return BytesMatchAt(block, expected, 0, 0, KeySizeBytes);
            }

            /// <summary>Reads the element's base64 text into blob when the element is the one named.</summary>
            internal static bool ReadBlob(XmlTextReader reader, string localName, string elementName, ref KeyBlob blob)
            {
                if (localName != elementName) return false;
                blob = new KeyBlob(Convert.FromBase64String(reader.ReadString()));
                return true;
            }

            /// <summary>Left-pads with zero bytes to size, as a big-endian number keeps its value.</summary>
            internal static byte[] PadToSize(byte[] data, int size)
            {
                if (data.Length >= size) return data;
                byte[] padded = new byte[size];
                Array.Copy(data, 0, padded, size - data.Length, data.Length);
                return padded;
            }
        }

        internal partial class LicenseData2
        {
            /// <summary>The embedded public key licences are signed with; loaded once by LoadKeys.</summary>
            internal static KeyStore KeyTable;

            internal ArrayList ActivationHistory = new ArrayList();
            internal SortedList ExtraValues = new SortedList();

            internal bool AllowOffline, AllowRemote, AllowOffline2, EnableNotifications, EnableReminders,
                EnableOnlineCheck, CanExtend, HasExpiry, IsCounted, IsUpgrade, EnableLogging, AllowTransfer,
                EnableTamperCheck, AllowExtend, AllowReactivation, EnableCrossCheck, AllowRemoteReset,
                EnableAutoActivate, EnableBackup, EnableAnalytics, AllowProxy, AllowMultiInstance, EnableUpdateCheck,
                EnableRevocation, EnableDebugMode, EnableCompression, EnableHeartbeat, EnableSync, EnableLocking,
                EnableFallback, EnableVerbose, EnableStrictMode, EnableStats, EnableRetry, EnableProxyAuth,
                EnableTimeout, EnableSecureStore, EnableEncryptionCheck, EnableSignatureCheck, EnableUserPrompt,
                EnableDailyCheck, EnableCaching, IsPilot;
            internal string ProductName, ProductVersion, CustomMessage, ContactEmail, CustomerName, Edition, Region,
                Language, HeaderText, Channel, UrlBase, Tier, ContactText, AppName, AppVersionText, Notes, Comment,
                LastError;
            internal int MaxUsers, DaysValid, GraceDays, MaxOfflineDays, RemainingRuns, BuildNumber, CacheMinutes,
                MinimumLevel, Priority;
            internal DateTime ExpiryDate;

            /// <summary>Reads one key part: a 4-byte little-endian length, then that many bytes.</summary>
            internal static byte[] qs(ref int offset, byte[] data)
            {
                int length = BitConverter.ToInt32(data, offset);
                byte[] part = new byte[length];
                Array.Copy(data, offset + 4, part, 0, length);
                offset += 4 + length;
                return part;
            }
        }
    }
}
