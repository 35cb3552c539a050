/*
 * Supplies a .NET LicenseProvider that resolves a license through ResolveLicense, either on the
 * calling thread or on a BackgroundWorker. A static isLicensing flag turns away re-entrant
 * requests, and the shared LockObject is held around each ResolveLicense run and each
 * LicensingClient.LicenseEventSource.jJ9 notification. EnsureInitialized runs the same resolution
 * once per process for a fixed type. Helper methods build license file paths from the assembly's
 * directory or the temp folder, and turn text into a hex hash. Each instance also carries its own
 * xorshift-style pseudo-random generator: SeedRandom sets its four state words, and every
 * NextRandom, NextInt, NextRange and NextDouble call advances them.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Collections;
using App.Resources;

namespace Licensing
{
    [System.ComponentModel.DesignTimeVisibleAttribute(false)]
    internal partial class ActivationLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// GetLicense compares this constant with what GetExpectedCheckValue returns to choose
        /// between the background path and the inline path.
        /// </summary>
        private const int ExpectedCheckValue = 1718264361;
        /// <summary>
        /// Equal to 2^-31, so a state word masked to 31 bits and multiplied by it lands in [0, 1).
        /// </summary>
        private const double InvTwoPow31 = 4.656612873077393e-10;
        /// <summary>
        /// Equal to 2^-32; used with the full unsigned state word only when a range width overflows
        /// int.
        /// </summary>
        private const double InvTwoPow32 = 2.3283064365386963e-10;
        /// <summary>
        /// Fixed starting values for generator words 1 to 3. SeedRandom changes only word 0, so
        /// equal seeds always produce equal sequences.
        /// </summary>
        private const uint SeedV = 842502087;
        private const uint SeedW = 3579807591;
        private const uint SeedX = 273326509;
        private const uint HalfRangeBit = 1073741824;
        private const uint SignBit = 2147483648;
        private const uint ReadyStateOne = 1;
        private const uint ReadyStateTwo = 2;
        private const uint StateOne = 1;
        private const uint StateTwo = 2;
        private const uint StateThree = 3;
        private const uint StateFour = 4;
        /// <summary>
        /// Held by the worker handler, the completion handler and EnsureInitialized, so
        /// ResolveLicense runs and jJ9 notifications never overlap.
        /// </summary>
        internal static object LockObject;
        internal static object CacheLock;
        private static SortedList ProviderCache;
        private static SortedList LicenseCache;
        /// <summary>
        /// Static, so the re-entry guard in GetLicense is shared by every provider instance.
        /// </summary>
        private static bool isLicensing;
        private static bool isInitialized;
        internal static byte[] EmptyKey;
        /// <summary>
        /// Generator state is per instance, unlike the static fields around it, so each provider
        /// advances its own sequence.
        /// </summary>
        private uint rngState0;
        private uint rngState1;
        private uint rngState2;
        private uint rngState3;
        private uint rngOutput;
        internal static byte[] EncryptionKey;
        internal static byte[] EncryptionIv;
        internal static string KeyPrefix;
        internal static string LicenseKeyFile;
        private static System.Timers.Timer refreshTimer;
        private static DateTime lastCheck;
        private static byte[] cachedBytes;
        private static bool cachedFlag;
        private static string cachedSerialA;
        private static string cachedSerialB;
        private static string cachedSerialC;
        private static string overrideMachineKey;
        private static bool hasUserName;
        private static bool hasHostName;
        private static object StateLock;
        private static bool hasStateLock;
        internal static bool EnableWatchdog;
        internal static int ActivationLevel;
        internal static ActivationLicenseProvider.LicenseData2 CurrentState;
        private static string cachedExecutablePath;
        internal static string ActivationToken;
        internal static string MachineKey;
        /// <summary>
        /// Each cached string below is paired with a bool flag; the static constructor starts every
        /// pair as empty and false.
        /// </summary>
        private static string boardSerial;
        private static bool boardSerialLoaded;
        private static string cpuIdentity;
        private static bool cpuIdentityLoaded;
        private static string diskSerial;
        private static bool diskSerialLoaded;
        private static string macAddress;
        private static bool macAddressLoaded;
        private static Hashtable knownMacKeys;
        private static string serialText;
        private static bool hasSerialText;
        private static string biosSerial;
        private static bool biosSerialLoaded;
        private static string deviceId;
        private static bool deviceIdLoaded;
        private static Hashtable blockedKeys;
        private static string cachedMacAddress;
        private static bool cachedMacAddressLoaded;
        private static string diskSerial2;
        private static bool diskLoaded;

        [DllImport("user32.dll", EntryPoint = "EnableWindow")]
        internal static extern bool EnableWindow(IntPtr p0, bool p1);

        [DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", SetLastError = true)]
        public static extern uint GetModuleFileName([In] IntPtr p0, [Out] System.Text.StringBuilder p1, [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] int p2);

        [DllImport("kernel32.dll", EntryPoint = "TerminateProcess", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        internal static extern bool TerminateProcess(IntPtr p0, int p1);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        internal static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32", EntryPoint = "GetFileSize", SetLastError = true)]
        private static extern uint GetFileSize(uint p0, IntPtr p1);

        [DllImport("kernel32", EntryPoint = "ReadFile", SetLastError = true)]
        private static extern uint ReadFile(uint p0, byte[] p1, uint p2, ref uint p3, IntPtr p4);

        /// <summary>
        /// The two CreateFile imports differ in handle type (uint versus IntPtr) and parameter
        /// signedness. Only this one sets SetLastError, so Marshal.GetLastWin32Error reflects only
        /// calls made through it.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "CreateFile", SetLastError = true)]
        private static extern uint CreateFile(string p0, uint p1, uint p2, IntPtr p3, uint p4, uint p5, IntPtr p6);

        [DllImport("kernel32.dll", EntryPoint = "CreateFile")]
        private static extern IntPtr CreateFile(string p0, uint p1, int p2, IntPtr p3, int p4, int p5, IntPtr p6);

        [DllImport("kernel32.dll", EntryPoint = "WriteFile", SetLastError = true)]
        private static extern bool WriteFile(uint p0, byte[] p1, uint p2, ref uint p3, IntPtr p4);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        private static extern bool CloseHandle(uint p0);


        [DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = CharSet.Ansi, SetLastError = false)]
        internal static extern int GetAdaptersInfo(IntPtr p0, ref long p1);

        /// <summary>
        /// Gives every static field its starting value, including both locks, the empty caches,
        /// ActivationLevel of -1 and a null CurrentState.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ActivationLicenseProvider()
        {
            LockObject = new object();
            CacheLock = new object();
            ProviderCache = new System.Collections.SortedList();
            LicenseCache = new System.Collections.SortedList();
            isLicensing = false;
            isInitialized = false;
            EmptyKey = new byte[0];
            EncryptionKey = Encoding.ASCII.GetBytes("YOUR_ENCRYPTION_KEY_32_BYTES_XXX");
            EncryptionIv = Encoding.ASCII.GetBytes("YOUR_IV_16_BYTES");
            KeyPrefix = "";
            LicenseKeyFile = "";
            cachedBytes = new byte[0];
            cachedFlag = false;
            cachedSerialA = string.Empty;
            cachedSerialB = string.Empty;
            cachedSerialC = string.Empty;
            overrideMachineKey = string.Empty;
            hasUserName = false;
            hasHostName = false;
            StateLock = new object();
            hasStateLock = false;
            EnableWatchdog = false;
            ActivationLevel = -1;
            CurrentState = null;
            cachedExecutablePath = null;
            ActivationToken = "";
            MachineKey = "";
            boardSerial = "";
            boardSerialLoaded = false;
            cpuIdentity = "";
            cpuIdentityLoaded = false;
            diskSerial = "";
            diskSerialLoaded = false;
            macAddress = "";
            macAddressLoaded = false;
            knownMacKeys = new Hashtable();
            serialText = "";
            hasSerialText = false;
            biosSerial = "";
            biosSerialLoaded = false;
            deviceId = "";
            deviceIdLoaded = false;
            blockedKeys = new Hashtable();
            cachedMacAddress = "";
            cachedMacAddressLoaded = false;
            diskSerial2 = "";
            diskLoaded = false;
        }

        /// <summary>
        /// Returns the constant unchanged. GetLicense checks this return value against
        /// ExpectedCheckValue.
        /// </summary>
        private static int GetExpectedCheckValue()
        {
            return ExpectedCheckValue;
        }

        /// <summary>
        /// 授权验证线程逻辑
        /// </summary>
        private void OnLicenseWorkDoWork(object e, System.ComponentModel.DoWorkEventArgs s)
        {
            // Unpacks the array in the order GetLicense builds it: context, type, instance, then
            // allowExceptions.
            object[] x = (object[])s.Argument;
            LicenseContext r8sf23j5j = x[0] as LicenseContext;
            Type tuy5j6h = x[1] as Type;
            object t56jhv4i6 = x[2];
            // Unboxing throws if the fourth element is null or is not a bool.
            bool s3sdfx3 = (bool)x[3];
            bool tlockhakz = false;
            try
            {
                // The ref overload sets the flag only once the lock is actually taken, so the
                // finally block never releases a lock it does not hold.
                Monitor.Enter(LockObject, ref tlockhakz);
                // The license is stored in s.Result for RunWorkerCompleted. An exception thrown
                // here is captured by BackgroundWorker into the completion arguments and does not
                // reach GetLicense's caller.
                s.Result = ResolveLicense(r8sf23j5j, tuy5j6h, t56jhv4i6, s3sdfx3, false, false, false, "", "", null, false, false, false);
            }
            finally
            {
                if (tlockhakz) Monitor.Exit(LockObject);
            }
        }

        /// <summary>
        /// 授权验证完成后执行逻辑
        /// </summary>
        private void OnLicenseWorkCompleted(object e, System.ComponentModel.RunWorkerCompletedEventArgs s)
        {
            bool tlock = false;
            try
            {
                Monitor.Enter(LockObject, ref tlock);
                // Runs under the same lock as the resolution, so it cannot interleave with another
                // provider's ResolveLicense call.
                LicensingClient.LicenseEventSource.jJ9();
            }
            finally
            {
                if (tlock) Monitor.Exit(LockObject);
            }
        }

        /// <summary>
        /// .net 框架调用方法
        /// </summary>
        public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            LicensingClient.LicenseEventSource.Ndl = true;
            // A call that arrives while another is still resolving gets an ActivationLicense with
            // an empty key at once, without resolving anything.
            if (isLicensing) return new ActivationLicense(this, "");
            else isLicensing = true;
            bool runAtBackground = true;
            // In design time the work always runs inline, even when the background branch would
            // otherwise be chosen.
            if (context != null && context.UsageMode == LicenseUsageMode.Designtime) runAtBackground = false;
            if (GetExpectedCheckValue() != ExpectedCheckValue)
            {
                if (runAtBackground)
                {
                    // The worker receives the four GetLicense arguments as one object array, which
                    // OnLicenseWorkDoWork unpacks by position.
                    BackgroundWorker d56cw3 = new BackgroundWorker();
                    d56cw3.DoWork += new DoWorkEventHandler(this.OnLicenseWorkDoWork);
                    d56cw3.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnLicenseWorkCompleted);
                    d56cw3.RunWorkerAsync(new object[] { context, type, instance, allowExceptions });
                    // Returns an empty-key license before the worker finishes. The license the
                    // worker resolves stays in its completion arguments.
                    return new ActivationLicense(this, "");
                }
            }
            //直接执行
            System.ComponentModel.License result = ResolveLicense(context, type, instance, allowExceptions, false, false, false, "", "", null, false, false, false);
            // Clears the re-entry guard only after the inline resolution returns, and then sends
            // the notification.
            isLicensing = false;
            LicensingClient.LicenseEventSource.jJ9();
            return result;
        }

        internal static void EnsureInitialized()
        {
            if (!isInitialized)
            {
                // Set before the lock is taken, so a concurrent second caller returns at once even
                // while the first is still resolving.
                isInitialized = true;
                bool idfl342deg93 = false;
                try
                {
                    Monitor.Enter(LockObject, ref idfl342deg93);
                    ActivationLicenseProvider idkls034 = new ActivationLicenseProvider();
                    Type ss3kdjf34 = Type.GetTypeFromHandle(c.TypeHandles.e53w34m968awCm9P85taUZe(33554469));
                    // Resolves a fresh provider against a fixed type, with true as the instance
                    // and allowExceptions set, and no context.
                    idkls034.ResolveLicense(null, ss3kdjf34, (object)true, true, false, false, false, "", "", null, false, false, false);
                    LicensingClient.LicenseEventSource.jJ9();
                }
                finally
                {
                    if (idfl342deg93) Monitor.Exit(LockObject);
                }
            }
        }

        /// <summary>
        /// Joins the license directory with the assembly's simple name, a decrypted separator and
        /// the suffix e, using format string 600.
        /// </summary>
        internal static string GetLicenseFilePath(string e)
        {
            string hcdjh45 = GetLicenseDirectory(LicenseManager.CurrentContext);
            return string.Format(ResourceDecryptor.DecryptString(600), hcdjh45, typeof(ActivationLicenseProvider).Assembly.GetName().Name + ResourceDecryptor.DecryptString(604) + e);
        }

        /// <summary>
        /// Builds its name the same way as GetLicenseFilePath but with format string 608, so the
        /// two results differ only in that template.
        /// </summary>
        internal static string GetLicenseFileName(string e)
        {
            string hgksd43 = GetLicenseDirectory(LicenseManager.CurrentContext);
            return string.Format(ResourceDecryptor.DecryptString(608), hgksd43, typeof(ActivationLicenseProvider).Assembly.GetName().Name + ResourceDecryptor.DecryptString(604) + e);
        }

        /// <summary>
        /// Uses the same template as GetLicenseFilePath, but the system temp folder replaces the
        /// assembly directory.
        /// </summary>
        internal static string GetTempLicensePath(string e)
        {
            return string.Format(ResourceDecryptor.DecryptString(600), Path.GetTempPath(), typeof(ActivationLicenseProvider).Assembly.GetName().Name + ResourceDecryptor.DecryptString(604) + e);
        }

        internal static string ComputeLicenseHash(string e)
        {
            // A null or empty input gives an empty string and is never hashed.
            if (e == null || e.Length == 0) return string.Empty;
            // The bytes depend on Encoding.Default, so the same text can hash differently under a
            // different default encoding.
            byte[] mb934 = System.Text.Encoding.Default.GetBytes(e);
            byte[] hgs43 = ResourceDecryptor.ComputeHash(mb934);
            // BitConverter.ToString gives uppercase hex pairs joined by hyphens. The decrypted
            // string is removed from that text before it is returned.
            return BitConverter.ToString(hgs43).Replace(ResourceDecryptor.DecryptString(368), "");
        }

        internal static string GetLicenseDirectory(LicenseContext e)
        {
            string g67sh = null;
            // Under a designer, the type-resolution service's path for this assembly is used
            // first.
            if (e != null)
            {
                ITypeResolutionService h46ssj = (ITypeResolutionService)e.GetService(typeof(ITypeResolutionService));
                if (h46ssj != null) g67sh = Path.GetDirectoryName(h46ssj.GetPathOfAssembly(typeof(ActivationLicenseProvider).Assembly.GetName()));
            }
            // If the service is missing or gives no path, the value stays null and the code falls
            // back to the assembly's own location.
            if (g67sh != null) return g67sh;
            g67sh = typeof(ActivationLicenseProvider).Assembly.CodeBase;
            // A CodeBase that starts with the decrypted prefix has that prefix removed. Any other
            // CodeBase is ignored and the module's fully qualified name is used instead.
            if (g67sh.StartsWith(ResourceDecryptor.DecryptString(612))) g67sh = g67sh.Replace(ResourceDecryptor.DecryptString(612), "");
            else g67sh = typeof(ActivationLicenseProvider).Module.FullyQualifiedName;
            return Path.GetDirectoryName(g67sh);
        }

        // 随机序列初始化
        internal void SeedRandom(int e)
        {
            // Only word 0 takes the seed. For example, SeedRandom(7) gives state {7, SeedV, SeedW,
            // SeedX}.
            rngState0 = (uint)e;
            rngState1 = SeedV;
            rngState2 = SeedW;
            rngState3 = SeedX;
        }

        // 返回随机序列，范围为0到integer.max-1
        internal int NextRandom()
        {
            // Each call shifts the four words down one place and builds a new last word from the
            // old first and last words with shifts of 11, 8 and 19.
            uint t = rngState0 ^ (rngState0 << 11);
            rngState0 = rngState1;
            rngState1 = rngState2;
            rngState2 = rngState3;
            rngState3 = rngState3 ^ (rngState3 >> 19) ^ (t ^ (t >> 8));
            // Masking keeps 31 bits. The value 2147483647 is rejected and redrawn, so results lie
            // in 0 to int.MaxValue - 1.
            uint r = (rngState3 & 2147483647);
            if (r == 2147483647) return NextRandom();
            return (int)r;
        }

        // 返回随机序列
        internal int NextInt(int e)
        {
            // A negative bound throws. A bound of 0 always returns 0 but still advances the state.
            if (e < 0)
            {
                throw new System.Exception(ResourceDecryptor.DecryptString(616) + e.ToString() + ResourceDecryptor.DecryptString(620));
            }
            uint t = rngState0 ^ (rngState0 << 11);
            rngState0 = rngState1;
            rngState1 = rngState2;
            rngState2 = rngState3;
            // Scales the masked word into [0, e). For example, with e = 10 and a masked word of
            // 2^30, 0.5 × 10 gives 5.
            return (int)((InvTwoPow31 * (int.MaxValue & (rngState3 = rngState3 ^ (rngState3 >> 19) ^ (t ^ (t >> 8))))) * e);
        }

        // 返回随机序列
        internal int NextRange(int e, int s)
        {
            int x = NextRangeCore(e, s);
            // Clamps any result outside [e, s] to s, guarding the rounding and overflow cases of
            // NextRangeCore.
            if (x < e || x > s) return s;
            return x;
        }

        // 返回随机序列
        private int NextRangeCore(int e, int s)
        {
            // Throws when the lower bound is above the upper; e equal to s gives e.
            if (e > s) throw new System.Exception(ResourceDecryptor.DecryptString(624));
            uint x = rngState0 ^ (rngState0 << 11);
            rngState0 = rngState1;
            rngState1 = rngState2;
            rngState2 = rngState3;
            // y turns negative only when s - e overflows int, for example e = int.MinValue and s =
            // int.MaxValue. The width is then recomputed as a long and scaled by the full 32-bit
            // word.
            int y = s - e;
            if (y < 0) return e + (int)((InvTwoPow32 * (rngState3 = rngState3 ^ (rngState3 >> 19) ^ (x ^ (x >> 8)))) * ((long)s - (long)e));
            // For example, with e = 5, s = 15 and a masked word of 2^30, 5 + 0.5 × 10 gives 10.
            // Results lie in [e, s).
            return e + (int)((InvTwoPow31 * (int.MaxValue & (rngState3 = rngState3 ^ (rngState3 >> 19) ^ (x ^ (x >> 8))))) * y);
        }

        // 返回随机序列
        internal double NextDouble()
        {
            uint e = rngState0 ^ (rngState0 << 11);
            rngState0 = rngState1;
            rngState1 = rngState2;
            rngState2 = rngState3;
            // Returns a value in [0, 1) taken from the low 31 bits of the new state word.
            return InvTwoPow31 * (int.MaxValue & (rngState3 = rngState3 ^ (rngState3 >> 19) ^ (e ^ (e >> 8))));
        }

    }
}
