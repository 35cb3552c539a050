using System;
using System.Collections;
using Licensing;
using LicensingCore;

namespace LicensingClient
{
    /// <summary>
    /// The outcome of the last licence check, shared by the provider and the plug-in. The licence
    /// itself is the provider's CurrentState: set when a check finds a valid licence, and dropped
    /// when the licence fails.
    /// </summary>
    internal class LicenseEventSource
    {
        private static readonly LicenseEventSource current = new LicenseEventSource();

        /// <summary>True while a check that GetLicense started is running.</summary>
        internal static bool Ndl;

        internal LicenseResult Result = LicenseResult.Unlicensed;
        internal int DaysUsed;
        internal int LaunchCount;

        /// <summary>The result lives in this process; no check here stores it elsewhere.</summary>
        internal bool IsInMemory => true;

        internal DateTime ExpirationDate => ActivationLicenseProvider.CurrentState == null ? DateTime.MinValue : ActivationLicenseProvider.CurrentState.ExpiryDate;

        internal static void jJ9() => Ndl = false;

        internal static LicenseEventSource GetInstance() => current;

        internal static LicenseEventSource GetCurrentLicense() => current;

        internal static void RaiseLicenseFailed() => ActivationLicenseProvider.CurrentState = null;

        internal static void RemoveSession(string id) => ActivationLicenseProvider.ChannelHeartbeat.StopAndRemove(id);

        internal void SetResult(LicenseResult result) => Result = result;

        internal LicenseResult GetResult() => Result;

        internal LicenseResult GetStatus() => Result;

        internal KU.StorageKind GetStorageKind() => KU.StorageKind.HDD;

        internal void WriteToDisk(LicenseResult result)
        {
            Result = result;
            ActivationLicenseProvider.TryWriteRecord(ActivationLicenseProvider.GetLicenseFilePath(""), nameof(Result), result.ToString());
        }

        internal void WriteToAssembly(LicenseResult result)
        {
            Result = result;
            ActivationLicenseProvider.TryWriteRecord(typeof(ActivationLicenseProvider).Assembly.Location, nameof(Result), result.ToString());
        }

        internal void SetDaysUsed(int days) => DaysUsed = days;

        internal void SetLaunchCount(int count) => LaunchCount = count;

        /// <summary>The extra name/value pairs of the current licence; empty without one.</summary>
        internal SortedList GetLicenseInformation() => ActivationLicenseProvider.CurrentState == null ? new SortedList() : ActivationLicenseProvider.CurrentState.ExtraValues;

        internal bool IsUnlimited() => ActivationLicenseProvider.CurrentState != null && !ActivationLicenseProvider.CurrentState.HasExpiry;
    }
}

namespace LicensingCore
{
    internal enum LicenseResult { Unlicensed, Licensed, Expired, ExpiredStrict, ConnectionLost }
}

namespace KU
{
    internal enum StorageKind { HDD, ExternalAssembly }
}
