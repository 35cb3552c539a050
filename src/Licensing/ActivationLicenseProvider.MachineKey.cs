/*
 * Derives a machine-bound key string by hashing system and hardware identifiers into six segments
 * with a separator between them. It also provides helpers that read assembly attributes, show a
 * message and find the running executable's path. BuildKey picks builder B or C by comparing a
 * stored variant string. Each builder holds CacheLock, and when a cached serial of at least 29
 * characters exists it hands that serial to FormatKeySegments instead of reading identifiers. A
 * disabled identifier's segment is filled from a hash of the key built so far, so each later
 * segment depends on the earlier ones.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

using c;
using App.Resources;

namespace Licensing {
	internal partial class ActivationLicenseProvider : System.ComponentModel.LicenseProvider {

		/// <summary>
		/// Returns the text of the requested attribute from the assembly, or an empty string for
		/// any type not handled below. Each branch reads element 0 of GetCustomAttributes, so an
		/// assembly without that attribute throws IndexOutOfRangeException, which the catch also
		/// turns into an empty string.
		/// </summary>
		string GetAssemblyAttributeValue(Assembly assembly, System.Type attributeType) {
			try {
				if (attributeType == typeof(AssemblyCompanyAttribute)) {
					AssemblyCompanyAttribute attribute = (AssemblyCompanyAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
					return attribute.Company.ToString();
				}
				if (attributeType == typeof(AssemblyCopyrightAttribute)) {
					AssemblyCopyrightAttribute attribute = (AssemblyCopyrightAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
					return attribute.Copyright.ToString();
				}
				if (attributeType == typeof(AssemblyDescriptionAttribute)) {
					AssemblyDescriptionAttribute attribute = (AssemblyDescriptionAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
					return attribute.Description.ToString();
				}
				if (attributeType == typeof(AssemblyProductAttribute)) {
					AssemblyProductAttribute attribute = (AssemblyProductAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
					return attribute.Product.ToString();
				}
				if (attributeType == typeof(AssemblyTitleAttribute)) {
					AssemblyTitleAttribute attribute = (AssemblyTitleAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
					return attribute.Title.ToString();
				}
				if (attributeType == typeof(AssemblyTrademarkAttribute)) {
					AssemblyTrademarkAttribute attribute = (AssemblyTrademarkAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
					return attribute.Trademark.ToString();
				}
				// Two more types are resolved from handles. For the first of them the result comes
				// from the assembly's version rather than from an attribute, with two stored
				// substrings removed from the version text.
				if (attributeType == System.Type.GetTypeFromHandle(TypeHandles.e53w34m968awCm9P85taUZe(16777458))) {
					System.Version version = assembly.GetName().Version;
					return version.ToString().Replace(ResourceDecryptor.DecryptString(692), "").Replace(ResourceDecryptor.DecryptString(696), "");
				}
				// The second handle-resolved type yields the assembly's simple name from GetName.
				if (attributeType == System.Type.GetTypeFromHandle(TypeHandles.e53w34m968awCm9P85taUZe(16777407))) return assembly.GetName().Name;
			} catch {
				return "";
			}
			return "";
		}

		/// <summary>
		/// Shows a message through the first route that works and never lets an exception escape.
		/// It first tries a static member on a marked type in this assembly, then a message box,
		/// and finally LogError.
		/// </summary>
		internal static void ShowMessage(string message) {
			try {
				try {
					// GetTypes can throw ReflectionTypeLoadException when some types fail to load.
					// The empty catch below then falls through to the message box.
					Type[] types = typeof(ActivationLicenseProvider).Assembly.GetTypes();
					for (int loop = 0; loop < types.Length; loop++) {
						object[] attributes = types[loop].GetCustomAttributes(false);
						foreach (object attribute in attributes) {
							// The attribute is matched by its full type name as a string, so its
							// type need not be referenced at compile time.
							if (attribute.GetType().FullName == "BT.AH") {
								// Called with a null target, so the named member must be static.
								// If the call throws, control moves on to the message box. Only
								// the first matching type is used.
								types[loop].InvokeMember(ResourceDecryptor.DecryptString(700), BindingFlags.InvokeMethod, null, null, new object[] { message });
								return;
							}
						}
					}
				} catch { }
				// Reached when no marked type was found or the reflective call failed.
				try {
					System.Windows.Forms.MessageBox.Show(message);
				} catch {
					// If the message box cannot be shown, the message goes to LogError wrapped
					// between two stored strings.
					LogError(ResourceDecryptor.DecryptString(704) + message + ResourceDecryptor.DecryptString(708));
				}
			} catch { }
		}

		internal static void LogError(string message) {
		}

		/// <summary>
		/// Returns the running executable's path, working it out on the first call and caching it
		/// in cachedExecutablePath. Any exception yields an empty string.
		/// </summary>
		static string GetExecutablePath() {
			try {
				if (cachedExecutablePath == null) {
					// GetEntryAssembly returns null when the process was started from unmanaged
					// code, so Windows is asked for the module file name instead.
					Assembly entryAssembly = Assembly.GetEntryAssembly();
					if (entryAssembly == null) {
						try {
							StringBuilder sb = new StringBuilder(260);
							// A zero module handle makes GetModuleFileName report the path of the
							// process's own executable. The buffer holds 260 characters, and
							// GetFullPath normalizes the result.
							GetModuleFileName(System.IntPtr.Zero, sb, sb.Capacity);
							cachedExecutablePath = System.IO.Path.GetFullPath(sb.ToString());
							return cachedExecutablePath;
						} catch {
							string codebase = entryAssembly.EscapedCodeBase;
							Uri path = new Uri(codebase);
							if (path.Scheme == ResourceDecryptor.DecryptString(712)) cachedExecutablePath = UriToLocalPath(codebase); else cachedExecutablePath = path.ToString();
							return cachedExecutablePath;
						}
					}
					// With an entry assembly, its escaped code base is parsed as a URI. When the
					// scheme matches a stored value it becomes a local path; otherwise the URI
					// text itself is cached.
					string codebase2 = entryAssembly.EscapedCodeBase;
					Uri path2 = new Uri(codebase2);
					if (path2.Scheme == ResourceDecryptor.DecryptString(712)) cachedExecutablePath = UriToLocalPath(codebase2); else cachedExecutablePath = path2.ToString();
				}
				// Later calls return the cached path without querying again.
				return cachedExecutablePath;
			} catch { return ""; }
		}

		internal static string UriToLocalPath(string path) {
			Uri uri = new Uri(path);
			return uri.LocalPath + uri.Fragment;
		}

		/// <summary>
		/// Builder A uses GetDiskSerial for the second-identifier flag and GetDiskSerial2 for the
		/// fourth. An enabled identifier is UTF-16 encoded and hashed, and bytes 3 and 11 of the
		/// hash form its segment. A disabled one hashes the key built so far and takes two other
		/// fixed bytes. The first segment belongs to useSystem, not to the first parameter,
		/// useBoard.
		/// </summary>
		internal static string BuildKeyFromFlagsA(bool useBoard, bool useSecondId, bool useCpu, bool useFourthId, bool useSystem, bool useBios, bool useCache) {
			// All three builders share CacheLock, so concurrent callers build or format keys one
			// at a time.
			lock (CacheLock) {
				// A cached serial is used only when it has at least 6 * 5 - 1 = 29 characters.
				// FormatKeySegments takes six 4-character slices starting every 5 characters, and
				// the last slice, starting at 25, ends at 29.
				if (useCache && cachedSerialA != null && cachedSerialA.Length >= 6 * 5 - 1) return FormatKeySegments(cachedSerialA, useBoard, useSecondId, useCpu, useFourthId, useSystem, useBios);
				string key = "";
				// With useSystem off, the first segment is a fixed stored string, so the fallback
				// hashes for later segments still start from a known prefix.
				if (useSystem) {
					// Hash bytes up to index 15 are read in these builders, so ComputeHash must
					// return at least 16 bytes.
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetSystemIdentity()));
					key = hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else key = ResourceDecryptor.DecryptString(720);
				if (useBoard) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetBoardSerial()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					// Example: with useSystem on and useBoard off, this hashes the first segment
					// plus its separator and takes bytes 6 and 7. The second segment therefore
					// follows the system identity even though the board serial is never read.
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x6].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x7].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useSecondId) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetDiskSerial()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0xf].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x7].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useCpu) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetCpuIdentity()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x2].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xe].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useFourthId) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetDiskSerial2()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x1].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x9].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				// The sixth segment gets no trailing separator.
				if (useBios) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetBiosSerial()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716));
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x6].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x8].ToString(ResourceDecryptor.DecryptString(716));
				}
				return key;
			}
		}

		/// <summary>
		/// Both methods return fixed strings from the resource store. GetKeyVariant's value decides
		/// which builder BuildKey calls.
		/// </summary>
		internal static string GetDefaultKeySeed() => ResourceDecryptor.DecryptString(628);
		internal static string GetKeyVariant() => ResourceDecryptor.DecryptString(724);

		/// <summary>
		/// Returns a key with the cache allowed, using builder B when GetKeyVariant matches the
		/// stored string and builder C otherwise. Builder A is not called from here.
		/// </summary>
		internal static string BuildKey(bool useBoard, bool useSecondId, bool useCpu, bool useFourthId, bool useSystem, bool useBios) {
			if (GetKeyVariant() == ResourceDecryptor.DecryptString(728)) return BuildKeyFromFlagsB(useBoard, useSecondId, useCpu, useFourthId, useSystem, useBios, true);
			return BuildKeyFromFlagsC(useBoard, useSecondId, useCpu, useFourthId, useSystem, useBios, true);
		}

		/// <summary>
		/// Builder B has the same layout, byte positions and fallbacks as builder A. Its fourth
		/// flag hashes GetDeviceId instead of GetDiskSerial2, and its cache check uses
		/// cachedSerialB.
		/// </summary>
		internal static string BuildKeyFromFlagsB(bool useBoard, bool useSecondId, bool useCpu, bool useFourthId, bool useSystem, bool useBios, bool useCache) {
			lock (CacheLock) {
				if (useCache && cachedSerialB != null && cachedSerialB.Length >= 6 * 5 - 1) return FormatKeySegments(cachedSerialB, useBoard, useSecondId, useCpu, useFourthId, useSystem, useBios);
				string key = "";
				if (useSystem) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetSystemIdentity()));
					key = hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else key = ResourceDecryptor.DecryptString(720);
				if (useBoard) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetBoardSerial()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x6].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x7].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useSecondId) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetDiskSerial()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0xf].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x7].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useCpu) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetCpuIdentity()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x2].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xe].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useFourthId) {
					// This is the only step where B differs from A.
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetDeviceId()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x1].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x9].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useBios) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetBiosSerial()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716));
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x6].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x8].ToString(ResourceDecryptor.DecryptString(716));
				}
				return key;
			}
		}

		/// <summary>
		/// Rebuilds a key from a cached serial without reading any identifiers. An enabled flag
		/// copies a 4-character slice at offset 0, 5, 10, 15, 20 or 25, skipping the character
		/// between slices. A disabled flag uses the same hash-of-prefix fallback and byte positions
		/// as the builders. So the result matches a freshly built key whenever each copied slice
		/// equals that builder's segment. Callers must pass a serial of at least 29 characters.
		/// </summary>
		internal static string FormatKeySegments(string serial, bool useBoard, bool useSecondId, bool useCpu, bool useFourthId, bool useSystem, bool useBios) {
			string key = "";
			// The character after each slice in the serial is dropped, and the separator from
			// resources is appended in its place.
			if (useSystem) key = serial.Substring(0x0, 0x4) + ResourceDecryptor.DecryptString(368);
			else key = ResourceDecryptor.DecryptString(720);
			// A disabled board flag hashes only what has been assembled so far, so the fallback
			// depends on whether the system segment came from the serial or the fixed string.
			if (useBoard) key += serial.Substring(0x5, 0x4) + ResourceDecryptor.DecryptString(368);
			else {
				byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
				key += hash[0x6].ToString(ResourceDecryptor.DecryptString(716));
				key += hash[0x7].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
			}
			if (useSecondId) key += serial.Substring(0xa, 0x4) + ResourceDecryptor.DecryptString(368);
			else {
				byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
				key += hash[0xf].ToString(ResourceDecryptor.DecryptString(716));
				key += hash[0x7].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
			}
			if (useCpu) key += serial.Substring(0xf, 0x4) + ResourceDecryptor.DecryptString(368);
			else {
				byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
				key += hash[0x2].ToString(ResourceDecryptor.DecryptString(716));
				key += hash[0xe].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
			}
			if (useFourthId) key += serial.Substring(0x14, 0x4) + ResourceDecryptor.DecryptString(368);
			else {
				byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
				key += hash[0x1].ToString(ResourceDecryptor.DecryptString(716));
				key += hash[0x9].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
			}
			// The final slice covers indices 25 to 28, which is why callers require a length of
			// 29.
			if (useBios) key += serial.Substring(0x19, 0x4);
			else {
				byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
				key += hash[0x6].ToString(ResourceDecryptor.DecryptString(716));
				key += hash[0x8].ToString(ResourceDecryptor.DecryptString(716));
			}
			return key;
		}

		/// <summary>
		/// Builder C is used by BuildKey when the variant string does not match. Its second and
		/// fourth flags hash the results of GetMacAddress and GetMacAddress2 instead of disk or
		/// device identifiers.
		/// </summary>
		internal static string BuildKeyFromFlagsC(bool useBoard, bool useSecondId, bool useCpu, bool useFourthId, bool useSystem, bool useBios, bool useCache) {
			lock (CacheLock) {
				// This is the same 29-character guard as in the other builders, applied to
				// cachedSerialC.
				if (useCache && (cachedSerialC != null) && (cachedSerialC.Length >= 6 * 5 - 1)) return FormatKeySegments(cachedSerialC, useBoard, useSecondId, useCpu, useFourthId, useSystem, useBios);
				string key = "";
				if (useSystem) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetSystemIdentity()));
					key = hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else key = ResourceDecryptor.DecryptString(720);
				if (useBoard) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetBoardSerial()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x6].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x7].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useSecondId) {
					// Builders A and B hash GetDiskSerial at this step.
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetMacAddress()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0xf].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x7].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useCpu) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetCpuIdentity()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x2].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xe].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useFourthId) {
					// Builder A uses GetDiskSerial2 and builder B uses GetDeviceId at this step.
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetMacAddress2()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x1].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x9].ToString(ResourceDecryptor.DecryptString(716)) + ResourceDecryptor.DecryptString(368);
				}
				if (useBios) {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(GetBiosSerial()));
					key += hash[0x3].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0xb].ToString(ResourceDecryptor.DecryptString(716));
				} else {
					byte[] hash = ResourceDecryptor.ComputeHash(System.Text.Encoding.Unicode.GetBytes(key));
					key += hash[0x6].ToString(ResourceDecryptor.DecryptString(716));
					key += hash[0x8].ToString(ResourceDecryptor.DecryptString(716));
				}
				return key;
			}
		}
	}
}
