using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using LicensingCore;
using System.Net;
using System.Timers;
using System.Security.Cryptography;
using System.Threading;
using System.ServiceModel;
using Microsoft.Win32;
using System.Management;
using System.Diagnostics.Contracts;
using LicensingClient;
using Autodesk.AutoCAD.Runtime;
using System.Net.Sockets;

namespace Licensing {
    internal partial class ActivationLicenseProvider : System.ComponentModel.LicenseProvider
    {
        internal partial class ActivationClient : System.Web.Services.Protocols.SoapHttpClientProtocol
        {
            public event ActivationSettings ActivateCompleted
            {
                add { this.activateCompletedDelegate = (ActivationSettings)System.Delegate.Combine(this.activateCompletedDelegate, value); }
                remove { this.activateCompletedDelegate = (ActivationSettings)System.Delegate.Remove(this.activateCompletedDelegate, value); }
            }
            
            [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Activate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
            [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
            public byte[] Activate([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] license) {
                object[] results = this.Invoke(App.Resources.ResourceDecryptor.DecryptString(1404), new object[] {
                            license});
                return ((byte[])(results[0]));
            }
            
            public System.IAsyncResult BeginActivate(byte[] license, System.AsyncCallback callback, object asyncState) {
                return this.BeginInvoke(App.Resources.ResourceDecryptor.DecryptString(1404), new object[] {
                            license}, callback, asyncState);
            }
            
            public byte[] EndActivate(System.IAsyncResult asyncResult) {
                object[] results = this.EndInvoke(asyncResult);
                return ((byte[])(results[0]));
            }
            
            public void ActivateAsync(byte[] license) {
                this.ActivateAsync(license, null);
            }
            
            public void ActivateAsync(byte[] license, object userState) {
                if ((this.activateCompleted == null)) {
                    this.activateCompleted = new System.Threading.SendOrPostCallback(this.OnActivateOperationCompleted);
                }
                this.InvokeAsync(App.Resources.ResourceDecryptor.DecryptString(1404), new object[] {
                            license}, this.activateCompleted, userState);
            }
            
            private void OnActivateOperationCompleted(object arg) {
                if ((this.activateCompletedDelegate != null)) {
                    System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                    this.activateCompletedDelegate(this, new ActivateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }
            
            public void CancelActivate(object userState) {
                base.CancelAsync(userState);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        internal class ActivateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
            
            private object[] results;
            
            internal ActivateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                    base(exception, cancelled, userState) {
                this.results = results;
            }
            
            public byte[] GetResult() {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        class LicenseCheckTimer
        {
            internal static System.Threading.Timer timer;
            static bool reported = false;
            static Object syncLock = new Object();

            internal static void OnTimerTick(Object state)
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(syncLock, ref lockTaken);
                    if (!reported && hasStateLock)
                    {
                        reported = true;
                        RefreshLicenseState(true);
                        DisposeTimer();
                    }
                }
                finally
                {
                    if (lockTaken) System.Threading.Monitor.Exit(syncLock);
                }

            }
            public static void DisposeTimer()
            {
                if (timer != null) timer.Dispose();
                timer = null;
            }
        }

        internal class ActivationSession
        {
            static internal ActivationSession Instance;
            internal System.Threading.Timer heartbeatTimer;
            ulong licenseId;
            byte[] payload;
            int maxIdleSeconds;
            string serverUrl;
            System.DateTime lastSeen;
            System.Guid machineId;
            int mode;
            LicenseData2 options;

            static internal void HandleFailure(LicenseData2 settings)
            {
                if (settings.EnableDailyCheck)
                {
                    string Message = settings.AppName;
                    if (settings.EnableFallback)
                    {
                        if (EnableWatchdog) ProcessWatchdog.restartTimer = new System.Threading.Timer(new TimerCallback(new ProcessWatchdog().OnRestartElapsed), null, ActivationLevel, 30000);
                        try { ActivationLicenseProvider.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false); } catch { }
                    }
                    ActivationLicenseProvider.ShowMessage(Message);
                }
                if (settings.EnableFallback) { try { TerminateProcess(GetCurrentProcess(), 1); } catch { } }
            }

            public ActivationSession(ulong id, byte[] data, System.Guid machine, int idleSeconds, string url, int modeValue, LicenseData2 settings)
            {
                licenseId = id;
                payload = data;
                machineId = machine;
                maxIdleSeconds = idleSeconds;
                serverUrl = url;
                mode = modeValue;
                options = settings;

                this.lastSeen = System.DateTime.Now;
            }
            public void StopTimer()
            {
                if (this.heartbeatTimer != null)
                {
                    try
                    {
                        this.heartbeatTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                        this.heartbeatTimer.Dispose();
                        this.heartbeatTimer = null;
                    }
                    catch { }
                }
                ActivationSession.Instance = null;
            }
            internal void VerifyHeartbeat(object state)
            {
                if ((System.DateTime.Now - this.lastSeen).TotalSeconds > this.maxIdleSeconds)
                {
                    if (LicensingClient.LicenseEventSource.GetInstance().IsInMemory)
                        LicenseEventSource.GetInstance().Result = LicenseResult.ConnectionLost;
                    else
                    {
                        if (LicenseEventSource.GetInstance().GetStorageKind() == KU.StorageKind.HDD)
                            LicenseEventSource.GetInstance().WriteToDisk(LicenseResult.ConnectionLost);
                        if (LicenseEventSource.GetInstance().GetStorageKind() == KU.StorageKind.ExternalAssembly)
                            LicenseEventSource.GetInstance().WriteToAssembly(LicenseResult.ConnectionLost);
                    }

                    this.StopTimer();
                    LicenseEventSource.RaiseLicenseFailed();
                    HandleFailure(this.options);
                    return;
                }

                try
                {
                    byte[] BeforeEncryption = System.BitConverter.GetBytes(licenseId);
                    RandomNumberGenerator random = RandomNumberGenerator.Create();
                    byte[] nonce = new Byte[8];
                    random.GetBytes(nonce);
                    byte[] request = new byte[33 + payload.Length];
                    request[0] = 1;
                    Array.Copy(BeforeEncryption, 0, request, 1, 8);
                    Array.Copy(nonce, 0, request, 9, 8);
                    Array.Copy(machineId.ToByteArray(), 0, request, 17, 16);
                    Array.Copy(payload, 0, request, 33, payload.Length);
                    ActivationWrapper wrapper = new ActivationWrapper(this.serverUrl);
                    byte[] response = wrapper.Activate2(request);

                    if (response != null)
                        if (response.Length >= 8)
                        {
                            byte[] decrypted = new byte[0];
                            var algorithm = App.Resources.ResourceDecryptor.CreateAlgorithm();
                            algorithm.Mode = System.Security.Cryptography.CipherMode.CBC;
                            var decryptor = algorithm.CreateDecryptor(EncryptionKey, EncryptionIv);
                            MemoryStream output = new MemoryStream();
                            CryptoStream cryptoStream = new CryptoStream(output, decryptor, CryptoStreamMode.Write);
                            cryptoStream.Write(response, 0, response.Length);
                            cryptoStream.FlushFinalBlock();
                            decrypted = output.ToArray();
                            output.Close();
                            cryptoStream.Close();

                            if (decrypted != null)
                                if (decrypted.Length == 8)
                                    if (BytesMatchAt(decrypted, nonce, 0, 0, 8))
                                        this.lastSeen = System.DateTime.Now;
                        }
                }
                catch { }
            }
        }

        internal class ChannelHeartbeat
        {
            static Dictionary<string, ChannelHeartbeat> registry = new Dictionary<string, ChannelHeartbeat>();

            internal System.Threading.Timer timer;
            ulong licenseId;
            byte[] payload;
            int maxIdleSeconds;
            string serverUrl;
            System.DateTime lastSeen;
            System.Guid machineId;
            int retryLimit;
            ILicenseService channel;
            LicenseData2 options;
            ChannelFactory<ILicenseService> channelFactory;
            internal NetTcpBinding binding;
            internal System.Net.NetworkCredential credentials;
            internal string endpointAddress;
            bool isConnecting;

            static void ForwardFailure(LicenseData2 settings) { ActivationSession.HandleFailure(settings); }
            static internal void StopAll()
            {
                lock (registry)
                {
                    foreach (KeyValuePair<string, ChannelHeartbeat> entry in registry)
                    {
                        entry.Value.StopTimer();
                    }
                }
            }
            static internal void StopById(string Key)
            {
                lock (registry)
                {
                    if (registry.ContainsKey(Key)) registry[Key].StopTimer();
                }
            }
            static internal int GetCount()
            {
                return registry.Count;
            }
            static internal void StopAndClearAll()
            {
                lock (registry)
                {
                    foreach (KeyValuePair<string, ChannelHeartbeat> entry in registry)
                    {
                        entry.Value.CloseChannel();
                    }
                    registry.Clear();
                }
            }
            static internal void StopAndRemove(string Key)
            {
                lock (registry)
                {
                    if (registry.ContainsKey(Key))
                    {
                        registry[Key].CloseChannel();
                        registry.Remove(Key);
                    }
                }
            }
            static internal void ClearRegistry()
            {
                lock (registry)
                {
                    registry.Clear();
                }
            }
            static internal void Register(string Key, ChannelHeartbeat Object_) { registry.Add(Key, Object_); }

            internal string instanceId = System.Guid.NewGuid().ToString();
            public ChannelHeartbeat(ulong id, byte[] data, System.Guid machine, int idleSeconds, string url, int retries, LicenseData2 settings, ILicenseService service, ChannelFactory<ILicenseService> factory)
            {
                licenseId = id;
                payload = data;
                machineId = machine;
                maxIdleSeconds = idleSeconds;
                serverUrl = url;
                retryLimit = retries;
                options = settings;
                channel = service;
                lastSeen = System.DateTime.Now;
                channelFactory = factory;
            }

            public void StopTimer()
            {
                if (this.timer != null)
                {
                    try
                    {
                        this.timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                        this.timer.Dispose();
                        this.timer = null;
                    }
                    catch { }
                }
            }

            internal void CloseChannel()
            {
                System.ServiceModel.Channels.IChannel channelObject = null;
                try
                {
                    if (channel != null)
                    {
                        channelObject = (System.ServiceModel.Channels.IChannel)channel;
                        if (channelObject.State != CommunicationState.Faulted)
                        {
                            channelObject.Close();
                        }
                        else
                        {
                            channelObject.Abort();
                        }
                    }
                }
                catch
                {
                    try { if (channelObject != null) channelObject.Abort(); } catch { }
                }
                finally
                {
                    channel = null;
                }
            }

            internal void RecreateChannel()
            {
                isConnecting = true;
                try
                {
                    channel = channelFactory.CreateChannel();
                }
                catch
                {
                    try
                    {
                        ChannelFactory<ILicenseService> factory = new ChannelFactory<ILicenseService>(binding, new EndpointAddress(new Uri(this.endpointAddress)));
                        if (credentials != null) factory.Credentials.Windows.ClientCredential = credentials;
                        this.channelFactory = factory;
                        channel = channelFactory.CreateChannel();
                    }
                    catch { }
                }
                isConnecting = false;
            }

            static internal void NotifyAll(object state)
            {
                lock (registry)
                {
                    foreach (KeyValuePair<string, ChannelHeartbeat> entry in registry)
                    {
                        entry.Value.Notify(state);
                    }
                }
            }
            static internal void NotifyById(object state, string Key)
            {
                lock (registry)
                {
                    if (registry.ContainsKey(Key)) registry[Key].Notify(state);
                }
            }

            internal void Notify(object state)
            {
                if (isConnecting) return;
                if (channel == null) RecreateChannel();
                if (channel != null)
                {
                    try
                    {
                        byte[] BeforeEncryption;
                        RandomNumberGenerator random;
                        byte[] nonce;
                        byte[] request;
                        byte[] response;

                        BeforeEncryption = System.BitConverter.GetBytes(licenseId);
                        random = RandomNumberGenerator.Create();
                        nonce = new Byte[8];
                        random.GetBytes(nonce);
                        request = new byte[33 + payload.Length];
                        if (state is bool && (bool)state == true) request[0] = 2; else request[0] = 1;
                        System.Array.Copy(BeforeEncryption, 0, request, 1, 8);
                        System.Array.Copy(nonce, 0, request, 9, 8);
                        System.Array.Copy(machineId.ToByteArray(), 0, request, 17, 16);
                        System.Array.Copy(payload, 0, request, 33, payload.Length);
                        response = channel.Heartbeat(request);

                        if (response != null)
                            if (response.Length >= 8)
                            {
                                byte[] data = response;
                                if (LicenseData2.LoadKeys(data))
                                {
                                    MemoryStream stream = new MemoryStream(data);
                                    BinaryReader reader = new BinaryReader(stream);
                                    stream.Position = 0;
                                    int signatureLength = reader.ReadInt32();
                                    byte[] signature = reader.ReadBytes(signatureLength);
                                    byte[] products = reader.ReadBytes((int)(stream.Length - 4 - signature.Length));
                                    reader.Close();

                                    if (BytesMatchAt(nonce, products, 0, 0, 8))
                                        if (BytesMatchAt(machineId.ToByteArray(), products, 0, 8, 16))
                                            this.lastSeen = System.DateTime.Now;
                                }
                            }
                    }
                    catch
                    {
                        try { this.CloseChannel(); } catch { }
                        try { this.RecreateChannel(); } catch { }
                    }
                }
                if ((System.DateTime.Now - this.lastSeen).TotalSeconds > this.maxIdleSeconds)
                {
                    if (global::LicensingClient.LicenseEventSource.GetInstance().IsInMemory)
                        global::LicensingClient.LicenseEventSource.GetInstance().Result = global::LicensingCore.LicenseResult.ConnectionLost;
                    else
                    {
                        if (global::LicensingClient.LicenseEventSource.GetInstance().GetStorageKind() == global::KU.StorageKind.HDD)
                            global::LicensingClient.LicenseEventSource.GetInstance().WriteToDisk(global::LicensingCore.LicenseResult.ConnectionLost);
                        if (global::LicensingClient.LicenseEventSource.GetInstance().GetStorageKind() == global::KU.StorageKind.ExternalAssembly)
                            global::LicensingClient.LicenseEventSource.GetInstance().WriteToAssembly(global::LicensingCore.LicenseResult.ConnectionLost);
                    }

                    this.StopTimer();
                    global::LicensingClient.LicenseEventSource.RemoveSession(this.instanceId);
                    global::LicensingClient.LicenseEventSource.RaiseLicenseFailed();
                    ForwardFailure(this.options);
                }
            }
        }

        class LicenseCounters
        {
            internal int threshold;
            internal int count;
        }

        class DeadlineTimer
        {
            internal static DeadlineTimer Instance;
            internal System.Threading.Timer timer;
            internal LicenseCounters counter;
            bool counted;
            LicenseData2 options;
            System.Reflection.Assembly assembly;

            public DeadlineTimer(LicenseData2 settings, System.Reflection.Assembly source)
            {
                assembly = source;
                this.options = settings;
            }
            public void StopTimer()
            {
                if (this.timer != null)
                    this.timer.Dispose();
                DeadlineTimer.Instance = null;
            }

            internal void OnDeadlineElapsed(object Obj)
            {
                try { timer.Dispose(); }
                catch { }

                if (!counted) { this.counter.count++; counted = true; }
                try
                {
                    if ((options.EnableHeartbeat && counter.threshold <= counter.count) || (!options.EnableHeartbeat && counter.count > 0))
                    {
                        if (options != null && options.EnableTamperCheck)
                            LicensingClient.LicenseEventSource.GetInstance().SetResult(LicenseResult.ExpiredStrict);
                        else
                            LicensingClient.LicenseEventSource.GetInstance().SetResult(LicenseResult.Expired);

                        if (LicenseEventSource.GetInstance().GetStorageKind() == KU.StorageKind.HDD) LicenseEventSource.GetInstance().WriteToDisk(LicenseEventSource.GetInstance().GetResult());
                        if (LicenseEventSource.GetInstance().GetStorageKind() == KU.StorageKind.ExternalAssembly) LicenseEventSource.GetInstance().WriteToAssembly(LicenseEventSource.GetInstance().GetResult());

                        if (options.EnableCaching)
                        {
                            if (options.EnableFallback)
                            {
                                if (EnableWatchdog) ProcessWatchdog.restartTimer = new System.Threading.Timer(new TimerCallback(new ProcessWatchdog().OnRestartElapsed), null, ActivationLevel, 30000);
                                try { ActivationLicenseProvider.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false); } catch { }
                            }
                            string Message = options.Notes;
                            ActivationLicenseProvider.ShowMessage(Message);
                        }
                        if (options.EnableFallback) { try { TerminateProcess(GetCurrentProcess(), 1); } catch { } }
                    }
                }
                catch { }
            }
        }



        class ProcessWatchdog
        {
            internal static System.Threading.Timer restartTimer;
            public ProcessWatchdog() { }
            internal void OnRestartElapsed(object state)
            {
                restartTimer.Dispose();
                try { TerminateProcess(GetCurrentProcess(), 1); } catch { }
            }
        }


        class DateLimitTimer
        {
            internal static DateLimitTimer Instance;
            internal System.Threading.Timer timer;
            internal LicenseCounters counter;
            bool counted;
            LicenseData2 options;
            LicenseData state;
            System.Type licenseType;
            byte[] publicKey = new byte[0];
            byte[] salt = new byte[0];

            public DateLimitTimer(LicenseData2 settings, LicenseData data, System.Type type, byte[] key, byte[] saltValue)
            {
                this.options = settings;
                this.state = data;
                this.licenseType = type;
                this.publicKey = key;
                this.salt = saltValue;
            }
            public void StopTimer()
            {
                if (this.timer != null)
                    this.timer.Dispose();
                Instance = null;
            }
            internal void OnDateCheck(object Obj)
            {
                string message;
                lock (ActivationLicenseProvider.LockObject)
                {
                    if (System.DateTime.Compare(System.DateTime.Now, this.state.IssueDate) >= 0)
                    {
                        this.state.IssueDate = System.DateTime.Now;
                        SaveLicenseState(ref state, licenseType);
                    }

                    if (this.state.IssueDate >= this.options.ExpiryDate)
                    {

                        if (!this.counted)
                        {
                            this.counter.count++;
                            this.counted = true;
                        }

                        if ((this.options.EnableHeartbeat && this.counter.threshold <= this.counter.count) || (!this.options.EnableHeartbeat && this.counter.count > 0))
                        {
                            try
                            {
                                if (options != null && options.EnableTamperCheck)
                                    LicenseEventSource.GetInstance().SetResult(LicenseResult.ExpiredStrict);
                                else
                                    LicenseEventSource.GetInstance().SetResult(LicenseResult.Expired);

                                if (LicenseEventSource.GetInstance().GetStorageKind() == KU.StorageKind.HDD) LicenseEventSource.GetInstance().WriteToDisk(LicenseEventSource.GetInstance().GetResult());
                                if (LicenseEventSource.GetInstance().GetStorageKind() == KU.StorageKind.ExternalAssembly) LicenseEventSource.GetInstance().WriteToAssembly(LicenseEventSource.GetInstance().GetResult());
                                this.timer.Dispose();
                                if (this.options.EnableStats)
                                {
                                    message = options.Region;
                                    message = message.Replace(LicenseConfig.StartDateKey, options.ExpiryDate.ToString());
                                    message = message.Replace(LicenseConfig.LastCheckKey, System.DateTime.Now.ToString());
                                    if (this.options.EnableFallback)
                                    {
                                        if (EnableWatchdog) ProcessWatchdog.restartTimer = new System.Threading.Timer(new TimerCallback(new ProcessWatchdog().OnRestartElapsed), null, ActivationLevel, 30000);
                                        try { ActivationLicenseProvider.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false); } catch { }
                                    }
                                    ActivationLicenseProvider.ShowMessage(message);
                                }
                                if (this.options.EnableFallback) { try { TerminateProcess(GetCurrentProcess(), 1); } catch { } return; }
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        class DayCountTimer
        {
            internal static DayCountTimer Instance;
            internal System.Threading.Timer timer;
            LicenseData2 options;
            LicenseData state;
            internal LicenseCounters counter;
            bool counted;
            System.Type licenseType;
            byte[] publicKey = new byte[0];
            byte[] salt = new byte[0];
            public DayCountTimer(LicenseData2 settings, LicenseData data, Type type, byte[] key, byte[] saltValue)
            {
                this.options = settings;
                this.state = data;
                this.licenseType = type;
                this.publicKey = key;
                this.salt = saltValue;
            }
            public void StopTimer()
            {
                if (this.timer != null)
                    this.timer.Dispose();
                DayCountTimer.Instance = null;
            }
            internal void OnDayCountCheck(object Obj)
            {
                int BeforeUsed;
                System.DateTime today;
                int remaining;
                string message;


                lock (ActivationLicenseProvider.LockObject)
                {
                    BeforeUsed = this.state.Seats;

                    if (BeforeUsed != this.state.Seats + System.Math.Abs(System.DateTime.Now.Subtract(this.state.LastCheckDate).Days))
                    {
                        if (System.DateTime.Now.CompareTo(this.state.LastCheckDate) > 0) this.state.Seats += System.Math.Abs(System.DateTime.Now.Subtract(this.state.LastCheckDate).Days);
                        today = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
                        this.state.LastCheckDate = today;
                        LicenseEventSource.GetInstance().SetDaysUsed(this.state.Seats);
                        SaveLicenseState(ref this.state, this.licenseType);
                    }

                    if (this.state.Seats > this.options.MaxOfflineDays)
                    {

                        if (!this.counted)
                        {
                            this.counter.count++;
                            this.counted = true;
                        }
                        if ((this.options.EnableHeartbeat && this.counter.threshold <= this.counter.count) || (!this.options.EnableHeartbeat && this.counter.count > 0))
                        {
                            try
                            {
                                if (options != null && options.EnableTamperCheck)
                                    LicenseEventSource.GetInstance().SetResult(LicenseResult.ExpiredStrict);
                                else
                                    LicenseEventSource.GetInstance().SetResult(LicenseResult.Expired);

                                if (LicenseEventSource.GetInstance().GetStorageKind() == KU.StorageKind.HDD) LicenseEventSource.GetInstance().WriteToDisk(LicenseEventSource.GetInstance().GetResult());
                                if (LicenseEventSource.GetInstance().GetStorageKind() == KU.StorageKind.ExternalAssembly) LicenseEventSource.GetInstance().WriteToAssembly(LicenseEventSource.GetInstance().GetResult());
                                this.timer.Dispose();
                                if (this.options.EnableStrictMode)
                                {
                                    remaining = this.options.MaxOfflineDays - this.state.Seats;

                                    if (remaining < 0) remaining = 0;

                                    message = options.Edition;
                                    message = message.Replace(LicenseConfig.ServerUrlKey, state.Seats.ToString());
                                    message = message.Replace(LicenseConfig.SignatureKey, options.MaxOfflineDays.ToString());
                                    message = message.Replace(LicenseConfig.ProxyKey, remaining.ToString());
                                    if (this.options.EnableFallback)
                                    {
                                        if (EnableWatchdog) ProcessWatchdog.restartTimer = new System.Threading.Timer(new TimerCallback(new ProcessWatchdog().OnRestartElapsed), null, ActivationLevel, 30000);
                                        try { ActivationLicenseProvider.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false); } catch { }
                                    }
                                    ActivationLicenseProvider.ShowMessage(message);
                                }
                                if (this.options.EnableFallback) { try { TerminateProcess(GetCurrentProcess(), 1); } catch { } return; }
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        class LaunchCountTimer
        {
            internal static LaunchCountTimer Instance;
            internal System.Threading.Timer timer;
            LicenseData2 options;
            LicenseData state;
            internal LicenseCounters counter;
            bool counted;
            System.Type licenseType;
            public void StopTimer()
            {
                if (this.timer != null)
                    this.timer.Dispose();
                LaunchCountTimer.Instance = null;
            }
            byte[] publicKey = new byte[0];
            byte[] salt = new byte[0];
            public LaunchCountTimer(LicenseData2 settings, LicenseData data, Type type, byte[] key, byte[] saltValue)
            {
                this.options = settings;
                this.state = data;
                this.licenseType = type;
                this.publicKey = key;
                this.salt = saltValue;
            }

            internal void OnLaunchCheck(object Obj)
            {
                int remaining;
                string message;
                lock (ActivationLicenseProvider.LockObject)
                {
                    this.state.MajorVersion++;
                    LicenseEventSource.GetInstance().SetLaunchCount(this.state.MajorVersion);

                    SaveLicenseState(ref state, licenseType);

                    if (this.state.MajorVersion >= this.options.CacheMinutes)
                    {

                        if (!this.counted)
                        {
                            this.counter.count++;
                            this.counted = true;
                        }
                        if ((this.options.EnableHeartbeat && this.counter.threshold <= this.counter.count) || (!this.options.EnableHeartbeat && this.counter.count > 0))
                        {
                            if (options != null && options.EnableTamperCheck)
                                LicenseEventSource.GetInstance().SetResult(LicenseResult.ExpiredStrict);
                            else
                                LicenseEventSource.GetInstance().SetResult(LicenseResult.Expired);

                            if (LicenseEventSource.GetInstance().GetStorageKind() == KU.StorageKind.HDD) LicenseEventSource.GetInstance().WriteToDisk(LicenseEventSource.GetInstance().GetResult());
                            if (LicenseEventSource.GetInstance().GetStorageKind() == KU.StorageKind.ExternalAssembly) LicenseEventSource.GetInstance().WriteToAssembly(LicenseEventSource.GetInstance().GetResult());

                            this.timer.Dispose();
                            if (this.options.EnableSecureStore)
                            {
                                remaining = this.options.CacheMinutes - state.MajorVersion;
                                if (remaining < 0) remaining = 0;

                                message = options.UrlBase;
                                message = message.Replace(LicenseConfig.BuildKey, state.MajorVersion.ToString());
                                message = message.Replace(LicenseConfig.ReleaseKey, options.CacheMinutes.ToString());
                                message = message.Replace(LicenseConfig.ChecksumKey, remaining.ToString());
                                if (this.options.EnableFallback)
                                {
                                    if (EnableWatchdog) ProcessWatchdog.restartTimer = new System.Threading.Timer(new TimerCallback(new ProcessWatchdog().OnRestartElapsed), null, ActivationLevel, 30000);
                                    try { ActivationLicenseProvider.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false); } catch { }
                                }
                                ActivationLicenseProvider.ShowMessage(message);
                            }

                            if (this.options.EnableFallback) { try { TerminateProcess(GetCurrentProcess(), 1); } catch { } return; }
                        }
                    }
                }
            }
        }

        [System.ComponentModel.LicenseProviderAttribute(typeof(ActivationLicenseProvider))]
        class LicenseValidator
        {
            private void ValidateLicense() { System.ComponentModel.LicenseManager.Validate(typeof(LicenseValidator)); }
        }

        private class ActivationLicense : System.ComponentModel.License
        {
            Object owner;
            string key;

            public ActivationLicense(Object licenseOwner, string licenseKey)
            {
                owner = licenseOwner;

                key = licenseKey;
            }
            public override string LicenseKey
            {
                get { return key; }
            }
            public override void Dispose()
            {
            }
        }
        internal partial class KeyStore : System.Security.Cryptography.RSA
        {
            private const int FormatOne = 1;
            private const int FormatTwo = 2;

            internal static byte[] ReservedBytes = new byte[34];

            internal int KeySizeBytes;

            internal KeyBlob Modulus;
            internal KeyBlob Exponent;
            internal KeyBlob PrimeP;
            internal KeyBlob PrimeQ;
            internal KeyBlob ExponentP;
            internal KeyBlob ExponentQ;
            internal KeyBlob Coefficient;
            internal KeyBlob PrivateExponent;

            public KeyStore()
            {
                KeySizeBytes = 256;
            }

            public KeyStore(int n)
            {
                KeySizeBytes = n / 8;
            }

            public override void FromXmlString(string xml)
            {
                StringReader stringReader = new StringReader(xml);
                XmlTextReader reader = new XmlTextReader(stringReader);
                reader.XmlResolver = null;
                KeyBlob cleared;

                cleared = Modulus = Exponent = PrimeP = PrimeQ = ExponentP = ExponentQ = Coefficient = PrivateExponent = null;
                while (true)
                {
                    switch (reader.MoveToContent())
                    {
                        case XmlNodeType.None:
                            return;

                        case XmlNodeType.Element:
                            string localname = reader.Name;

                            if (ReadBlob(reader, localname, App.Resources.ResourceDecryptor.DecryptString(1408), ref Modulus)) continue;
                            if (ReadBlob(reader, localname, App.Resources.ResourceDecryptor.DecryptString(1412), ref Exponent)) continue;
                            if (ReadBlob(reader, localname, App.Resources.ResourceDecryptor.DecryptString(1416), ref PrimeP)) continue;
                            if (ReadBlob(reader, localname, App.Resources.ResourceDecryptor.DecryptString(1420), ref PrimeQ)) continue;
                            if (ReadBlob(reader, localname, App.Resources.ResourceDecryptor.DecryptString(1424), ref ExponentP)) continue;
                            if (ReadBlob(reader, localname, App.Resources.ResourceDecryptor.DecryptString(1428), ref ExponentQ)) continue;
                            if (ReadBlob(reader, localname, App.Resources.ResourceDecryptor.DecryptString(1432), ref Coefficient)) continue;
                            if (ReadBlob(reader, localname, App.Resources.ResourceDecryptor.DecryptString(1000), ref PrivateExponent)) continue;

                            reader.ReadString();
                            continue;

                        case XmlNodeType.EndElement:
                            reader.ReadEndElement();
                            continue;

                        default:
                            throw new ArgumentException();
                    }
                }
            }

            public override void ImportParameters(System.Security.Cryptography.RSAParameters parameters)
            {
                Modulus = new KeyBlob(parameters.Modulus);
                Exponent = new KeyBlob(parameters.Exponent);
                PrimeP = parameters.P != null ? new KeyBlob(parameters.P) : null;
                PrimeQ = parameters.Q != null ? new KeyBlob(parameters.Q) : null;
                ExponentP = parameters.DP != null ? new KeyBlob(parameters.DP) : null;
                ExponentQ = parameters.DQ != null ? new KeyBlob(parameters.DQ) : null;
                Coefficient = parameters.InverseQ != null ? new KeyBlob(parameters.InverseQ) : null;
                PrivateExponent = parameters.D != null ? new KeyBlob(parameters.D) : null;
            }

            public override System.Security.Cryptography.RSAParameters ExportParameters(bool includePrivateParameters)
            {
                System.Security.Cryptography.RSAParameters parameters;

                parameters = new System.Security.Cryptography.RSAParameters(); ;
                parameters.Modulus = Modulus.ToByteArray();
                parameters.Exponent = Exponent.ToByteArray();

                if (includePrivateParameters)
                {
                    parameters.P = PrimeP.ToByteArray();
                    parameters.Q = PrimeQ.ToByteArray();
                    parameters.DP = ExponentP.ToByteArray();
                    parameters.DQ = ExponentQ.ToByteArray();
                    parameters.InverseQ = Coefficient.ToByteArray();
                    parameters.D = PrivateExponent.ToByteArray();
                }
                return parameters;
            }

            public byte[] EncryptRaw(byte[] data)
            {
                if (data.Length != KeySizeBytes) throw new ArgumentException(App.Resources.ResourceDecryptor.DecryptString(1436));
                if (object.ReferenceEquals(Modulus, null)) throw new ArgumentException(App.Resources.ResourceDecryptor.DecryptString(1440));

                KeyBlob value = new KeyBlob(data);
                if (value >= Modulus) throw new ArgumentException(App.Resources.ResourceDecryptor.DecryptString(1444));

                value = value.ModPow(Exponent, Modulus);
                byte[] bytes = value.ToByteArray();
                return PadToSize(bytes, KeySizeBytes);
            }
        }
    }
}
