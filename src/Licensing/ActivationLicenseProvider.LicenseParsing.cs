namespace Licensing
{
	internal partial class ActivationLicenseProvider : System.ComponentModel.LicenseProvider
	{
		internal partial class LicenseData2
		{
			private static System.Collections.Generic.Dictionary<string,int> fieldIndexes;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool LoadKeys(byte[] data)
			{
				try
				{
					try
					{
						if (KeyTable == null)
						{
							var reader = new System.IO.BinaryReader(System.Type.GetTypeFromHandle(c.TypeHandles.e53w34m968awCm9P85taUZe(33554462)).Assembly.GetManifestResourceStream(App.Resources.ResourceDecryptor.DecryptString(1108)));
							reader.BaseStream.Position = 0;
							var encrypted = reader.ReadBytes((int)reader.BaseStream.Length);
							var key = System.Text.Encoding.ASCII.GetBytes("YOUR-32-BYTE-DECRYPTION-KEY-HERE");
							var iv = System.Text.Encoding.ASCII.GetBytes("YOUR-16-BYTE-IV!");
							System.Security.Cryptography.SymmetricAlgorithm algorithm = App.Resources.ResourceDecryptor.CreateAlgorithm();
							algorithm.Mode = System.Security.Cryptography.CipherMode.CBC;
							System.Security.Cryptography.ICryptoTransform decryptor = algorithm.CreateDecryptor(key, iv);
							System.IO.MemoryStream output = new System.IO.MemoryStream();
							System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(output, decryptor, System.Security.Cryptography.CryptoStreamMode.Write);
							cryptoStream.Write(encrypted, 0, encrypted.Length);
							cryptoStream.FlushFinalBlock();
							byte[] keyData = output.ToArray();
							output.Close();
							cryptoStream.Close();
							reader.Close();
							KeyTable = new ActivationLicenseProvider.KeyStore(1024);
							int offset = 0;
							KeyTable.Modulus = new ActivationLicenseProvider.KeyBlob(qs(ref offset,keyData));
							KeyTable.Exponent = new ActivationLicenseProvider.KeyBlob(qs(ref offset,keyData));
							if(offset < keyData.Length - 1)
							{
								KeyTable.PrimeP = new ActivationLicenseProvider.KeyBlob(qs(ref offset,keyData));
								KeyTable.PrimeQ = new ActivationLicenseProvider.KeyBlob(qs(ref offset,keyData));
								KeyTable.ExponentP = new ActivationLicenseProvider.KeyBlob(qs(ref offset,keyData));
								KeyTable.ExponentQ = new ActivationLicenseProvider.KeyBlob(qs(ref offset,keyData));
								KeyTable.Coefficient = new ActivationLicenseProvider.KeyBlob(qs(ref offset,keyData));
								KeyTable.PrivateExponent = new ActivationLicenseProvider.KeyBlob(qs(ref offset,keyData));
							}
						}
					}catch{}
					if(data == null)return false;
					System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
					System.IO.BinaryReader blobReader = new System.IO.BinaryReader(stream);
					stream.Position = 0;
					byte[] signature = blobReader.ReadBytes(blobReader.ReadInt32());
					byte[] payload = blobReader.ReadBytes((int)stream.Length - 4 - signature.Length);
					blobReader.Close();
					if(ActivationLicenseProvider.VerifySignature(KeyTable,payload,signature))return true;
					return false;
				}catch{return false;}
			}

			internal bool ParseLicense(byte[] data)
			{
				try
				{
					System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
					System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
					stream.Position = 0;
					byte[] signature = reader.ReadBytes(reader.ReadInt32());
					byte[] payload = reader.ReadBytes((int)stream.Length - 4 - signature.Length);
					reader.Close();
					string text = System.Text.Encoding.Unicode.GetString(payload,0,payload.Length);
					ActivationHistory.Clear();
					ExtraValues.Clear();
					char[] separators = new char[]{App.Resources.ResourceDecryptor.DecryptString(1024)[0]};
					string[] parts = text.Split(separators);
					for(int i = 0;i < parts.Length / 2;i++)
					{
						string key;
						if((key = parts[i * 2]) != null)
						{
							if(fieldIndexes == null)fieldIndexes = new System.Collections.Generic.Dictionary<string,int>(72){
								{App.Resources.ResourceDecryptor.DecryptString(1112),0},
								{App.Resources.ResourceDecryptor.DecryptString(1116),1},
								{App.Resources.ResourceDecryptor.DecryptString(1120),2},
								{App.Resources.ResourceDecryptor.DecryptString(1124),3},
								{App.Resources.ResourceDecryptor.DecryptString(1128),4},
								{App.Resources.ResourceDecryptor.DecryptString(1132),5},
								{App.Resources.ResourceDecryptor.DecryptString(1136),6},
								{App.Resources.ResourceDecryptor.DecryptString(1140),7},
								{App.Resources.ResourceDecryptor.DecryptString(1144),8},
								{App.Resources.ResourceDecryptor.DecryptString(1148),9},
								{App.Resources.ResourceDecryptor.DecryptString(1152),10},
								{App.Resources.ResourceDecryptor.DecryptString(1156),11},
								{App.Resources.ResourceDecryptor.DecryptString(1160),12},
								{App.Resources.ResourceDecryptor.DecryptString(1164),13},
								{App.Resources.ResourceDecryptor.DecryptString(1168),14},
								{App.Resources.ResourceDecryptor.DecryptString(1172),15},
								{App.Resources.ResourceDecryptor.DecryptString(1176),16},
								{App.Resources.ResourceDecryptor.DecryptString(1180),17},
								{App.Resources.ResourceDecryptor.DecryptString(1184),18},
								{App.Resources.ResourceDecryptor.DecryptString(1188),19},
								{App.Resources.ResourceDecryptor.DecryptString(1192),20},
								{App.Resources.ResourceDecryptor.DecryptString(1196),21},
								{App.Resources.ResourceDecryptor.DecryptString(1200),22},
								{App.Resources.ResourceDecryptor.DecryptString(1204),23},
								{App.Resources.ResourceDecryptor.DecryptString(1208),24},
								{App.Resources.ResourceDecryptor.DecryptString(1212),25},
								{App.Resources.ResourceDecryptor.DecryptString(1216),26},
								{App.Resources.ResourceDecryptor.DecryptString(1220),27},
								{App.Resources.ResourceDecryptor.DecryptString(1224),28},
								{App.Resources.ResourceDecryptor.DecryptString(1228),29},
								{App.Resources.ResourceDecryptor.DecryptString(1232),30},
								{App.Resources.ResourceDecryptor.DecryptString(1236),31},
								{App.Resources.ResourceDecryptor.DecryptString(1240),32},
								{App.Resources.ResourceDecryptor.DecryptString(1244),33},
								{App.Resources.ResourceDecryptor.DecryptString(1248),34},
								{App.Resources.ResourceDecryptor.DecryptString(1252),35},
								{App.Resources.ResourceDecryptor.DecryptString(1256),36},
								{App.Resources.ResourceDecryptor.DecryptString(1260),37},
								{App.Resources.ResourceDecryptor.DecryptString(1264),38},
								{App.Resources.ResourceDecryptor.DecryptString(1268),39},
								{App.Resources.ResourceDecryptor.DecryptString(1272),40},
								{App.Resources.ResourceDecryptor.DecryptString(1276),41},
								{App.Resources.ResourceDecryptor.DecryptString(1280),42},
								{App.Resources.ResourceDecryptor.DecryptString(1284),43},
								{App.Resources.ResourceDecryptor.DecryptString(1288),44},
								{App.Resources.ResourceDecryptor.DecryptString(1292),45},
								{App.Resources.ResourceDecryptor.DecryptString(1296),46},
								{App.Resources.ResourceDecryptor.DecryptString(1300),47},
								{App.Resources.ResourceDecryptor.DecryptString(1304),48},
								{App.Resources.ResourceDecryptor.DecryptString(1308),49},
								{App.Resources.ResourceDecryptor.DecryptString(1312),50},
								{App.Resources.ResourceDecryptor.DecryptString(1316),51},
								{App.Resources.ResourceDecryptor.DecryptString(1320),52},
								{App.Resources.ResourceDecryptor.DecryptString(1324),53},
								{App.Resources.ResourceDecryptor.DecryptString(1328),54},
								{App.Resources.ResourceDecryptor.DecryptString(1332),55},
								{App.Resources.ResourceDecryptor.DecryptString(1336),56},
								{App.Resources.ResourceDecryptor.DecryptString(1340),57},
								{App.Resources.ResourceDecryptor.DecryptString(1344),58},
								{App.Resources.ResourceDecryptor.DecryptString(1348),59},
								{App.Resources.ResourceDecryptor.DecryptString(1352),60},
								{App.Resources.ResourceDecryptor.DecryptString(1356),61},
								{App.Resources.ResourceDecryptor.DecryptString(1360),62},
								{App.Resources.ResourceDecryptor.DecryptString(1364),63},
								{App.Resources.ResourceDecryptor.DecryptString(1368),64},
								{App.Resources.ResourceDecryptor.DecryptString(1372),65},
								{App.Resources.ResourceDecryptor.DecryptString(1376),66},
								{App.Resources.ResourceDecryptor.DecryptString(1380),67},
								{App.Resources.ResourceDecryptor.DecryptString(1384),68},
								{App.Resources.ResourceDecryptor.DecryptString(1388),69},
								{App.Resources.ResourceDecryptor.DecryptString(1392),70},
								{App.Resources.ResourceDecryptor.DecryptString(1396),71}
							};
							if(fieldIndexes.TryGetValue(key,out int index))
							{
								switch(index)
								{
									case 0:AllowOffline = ParseBool(parts[i * 2 + 1]);continue;
									case 1:AllowRemote = ParseBool(parts[i * 2 + 1]);continue;
									case 2:ProductName = DecodeString(parts[i * 2 + 1]);continue;
									case 3:ProductVersion = DecodeString(parts[i * 2 + 1]);continue;
									case 4:AllowOffline2 = ParseBool(parts[i * 2 + 1]);continue;
									case 5:EnableNotifications = ParseBool(parts[i * 2 + 1]);continue;
									case 6:EnableReminders = ParseBool(parts[i * 2 + 1]);continue;
									case 7:EnableOnlineCheck = ParseBool(parts[i * 2 + 1]);continue;
									case 8:CanExtend = ParseBool(parts[i * 2 + 1]);continue;
									case 9:HasExpiry = ParseBool(parts[i * 2 + 1]);continue;
									case 10:IsCounted = ParseBool(parts[i * 2 + 1]);continue;
									case 11:IsUpgrade = ParseBool(parts[i * 2 + 1]);continue;
									case 12:EnableLogging = ParseBool(parts[i * 2 + 1]);continue;
									case 13:AllowTransfer = ParseBool(parts[i * 2 + 1]);continue;
									case 14:EnableTamperCheck = ParseBool(parts[i * 2 + 1]);continue;
									case 15:CustomMessage = DecodeString(parts[i * 2 + 1]);continue;
									case 16:AllowExtend = ParseBool(parts[i * 2 + 1]);continue;
									case 17:AllowReactivation = ParseBool(parts[i * 2 + 1]);continue;
									case 18:EnableCrossCheck = ParseBool(parts[i * 2 + 1]);continue;
									case 19:AllowRemoteReset = ParseBool(parts[i * 2 + 1]);continue;
									case 20:ContactEmail = DecodeString(parts[i * 2 + 1]);continue;
									case 21:EnableAutoActivate = ParseBool(parts[i * 2 + 1]);continue;
									case 22:MaxUsers = ParseInt(parts[i * 2 + 1]);continue;
									case 23:CustomerName = DecodeString(parts[i * 2 + 1]);continue;
									case 24:DaysValid = ParseInt(parts[i * 2 + 1]);continue;
									case 25:GraceDays = ParseInt(parts[i * 2 + 1]);continue;
									case 26:EnableBackup = ParseBool(parts[i * 2 + 1]);continue;
									case 27:EnableAnalytics = ParseBool(parts[i * 2 + 1]);continue;
									case 28:MaxOfflineDays = ParseInt(parts[i * 2 + 1]);continue;
									case 29:AllowProxy = ParseBool(parts[i * 2 + 1]);continue;
									case 30:ExpiryDate = ParseDate(parts[i * 2 + 1]);continue;
									case 31:AllowMultiInstance = ParseBool(parts[i * 2 + 1]);continue;
									case 32:RemainingRuns = ParseInt(parts[i * 2 + 1]);continue;
									case 33:EnableUpdateCheck = ParseBool(parts[i * 2 + 1]);continue;
									case 34:BuildNumber = ParseInt(parts[i * 2 + 1]);continue;
									case 35:EnableRevocation = ParseBool(parts[i * 2 + 1]);continue;
									case 36:CacheMinutes = ParseInt(parts[i * 2 + 1]);continue;
									case 37:EnableDebugMode = ParseBool(parts[i * 2 + 1]);continue;
									case 38:MinimumLevel = ParseInt(parts[i * 2 + 1]);continue;
									case 39:EnableCompression = ParseBool(parts[i * 2 + 1]);continue;
									case 40:EnableHeartbeat = ParseBool(parts[i * 2 + 1]);continue;
									case 41:EnableSync = ParseBool(parts[i * 2 + 1]);continue;
									case 42:EnableLocking = ParseBool(parts[i * 2 + 1]);continue;
									case 43:EnableFallback = ParseBool(parts[i * 2 + 1]);continue;
									case 44:EnableVerbose = ParseBool(parts[i * 2 + 1]);continue;
									case 45:EnableStrictMode = ParseBool(parts[i * 2 + 1]);continue;
									case 46:EnableStats = ParseBool(parts[i * 2 + 1]);continue;
									case 47:EnableRetry = ParseBool(parts[i * 2 + 1]);continue;
									case 48:EnableProxyAuth = ParseBool(parts[i * 2 + 1]);continue;
									case 49:EnableTimeout = ParseBool(parts[i * 2 + 1]);continue;
									case 50:EnableSecureStore = ParseBool(parts[i * 2 + 1]);continue;
									case 51:EnableEncryptionCheck = ParseBool(parts[i * 2 + 1]);continue;
									case 52:EnableSignatureCheck = ParseBool(parts[i * 2 + 1]);continue;
									case 53:EnableUserPrompt = ParseBool(parts[i * 2 + 1]);continue;
									case 54:EnableDailyCheck = ParseBool(parts[i * 2 + 1]);continue;
									case 55:EnableCaching = ParseBool(parts[i * 2 + 1]);continue;
									case 56:Edition = DecodeString(parts[i * 2 + 1]);continue;
									case 57:Region = DecodeString(parts[i * 2 + 1]);continue;
									case 58:Language = DecodeString(parts[i * 2 + 1]);continue;
									case 59:HeaderText = DecodeString(parts[i * 2 + 1]);continue;
									case 60:Channel = DecodeString(parts[i * 2 + 1]);continue;
									case 61:UrlBase = DecodeString(parts[i * 2 + 1]);continue;
									case 62:Tier = DecodeString(parts[i * 2 + 1]);continue;
									case 63:ContactText = DecodeString(parts[i * 2 + 1]);continue;
									case 64:AppName = DecodeString(parts[i * 2 + 1]);continue;
									case 65:AppVersionText = DecodeString(parts[i * 2 + 1]);continue;
									case 66:Notes = DecodeString(parts[i * 2 + 1]);continue;
									case 67:IsPilot = ParseBool(parts[i * 2 + 1]);continue;
									case 68:Priority = ParseInt(parts[i * 2 + 1]);continue;
									case 69:Comment = DecodeString(parts[i * 2 + 1]);continue;
									case 70:LastError = DecodeString(parts[i * 2 + 1]);continue;
									case 71:
									{
										string extraText = DecodeString(parts[i * 2 + 1]);
										char[] extraSeparators = new char[]{App.Resources.ResourceDecryptor.DecryptString(1024)[0]};
										string[] extraParts = extraText.Split(extraSeparators);
										for(int j = 0;j < extraParts.Length / 2;j++)ExtraValues.Add(extraParts[j * 2].Replace(App.Resources.ResourceDecryptor.DecryptString(1400),App.Resources.ResourceDecryptor.DecryptString(1036)),extraParts[j * 2 + 1].Replace(App.Resources.ResourceDecryptor.DecryptString(1400),App.Resources.ResourceDecryptor.DecryptString(1036)));
										continue;
									}
								}
							}
						}
					}
					if(EnableAnalytics || AllowProxy || AllowMultiInstance || EnableUpdateCheck || EnableRevocation || EnableDebugMode)EnableCompression = false;
				}catch{return false;}
				return true;
			}

			internal bool ParseBool(string value)
			{
				if(value == App.Resources.ResourceDecryptor.DecryptString(632))return true;
				return false;
			}

			internal int ParseInt(string value) => System.Convert.ToInt32(value);
			internal string DecodeString(string value)
			{
				if(value.Length != 0)
				{
					byte[] bytes = System.Convert.FromBase64String(value);
					return System.Text.Encoding.Unicode.GetString(bytes,0,bytes.Length).Trim();
				}else return "";
			}

			internal System.DateTime ParseDate(string value)
			{
				string year = value.Substring(0,4);
				string month = value.Substring(4,2);
				string day = value.Substring(6,2);
				return new System.DateTime(System.Convert.ToInt32(year),System.Convert.ToInt32(month),System.Convert.ToInt32(day));
			}

			internal static bool AlwaysValid()
			{
				return true;
			}

			internal static bool NeverValid()
			{
				return false;
			}
		}

		internal class ActivationWrapper
		{
			private object client;
			public ActivationWrapper(string url) => client = new ActivationLicenseProvider.ActivationClient(url);
			public byte[] Activate2(byte[] data) => ((ActivationLicenseProvider.ActivationClient)client).Activate(data);
		}

		[System.ComponentModel.DesignerCategory("code")]
		[System.CodeDom.Compiler.GeneratedCode("wsdl","2.0.50727.42")]
		[System.Web.Services.WebServiceBinding(Name = "ActivationServiceSoap",Namespace = "http://tempuri.org/")]
		[System.Diagnostics.DebuggerStepThrough]
		internal partial class ActivationClient : System.Web.Services.Protocols.SoapHttpClientProtocol
		{
			private System.Threading.SendOrPostCallback activateCompleted;
			private ActivationLicenseProvider.ActivationSettings activateCompletedDelegate;
			public ActivationClient(string url) => this.Url = url;
		}
	}
}
