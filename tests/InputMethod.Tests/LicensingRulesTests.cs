using System;
using System.IO;
using System.Numerics;
using Licensing;
using LicensingClient;
using LicensingCore;
using Xunit;

namespace InputMethod.Tests
{
    public class LicensingRulesTests
    {
        [Fact]
        public void Without_a_licence_file_the_check_refuses_and_nothing_reports_Licensed()
        {
            // Called with no context and empty or false arguments. No licence may come back, and
            // the shared status must not turn Licensed or gain any information.
            System.ComponentModel.License license = new ActivationLicenseProvider().ResolveLicense(
                null, typeof(Init), null, false, false, false, false, "", "", null, false, false, false);

            Assert.Null(license);
            Assert.NotEqual(LicenseResult.Licensed, LicenseEventSource.GetCurrentLicense().GetStatus());
            Assert.Equal(0, LicenseEventSource.GetCurrentLicense().GetLicenseInformation().Count);
        }

        [Fact]
        public void LoadKeys_refuses_bytes_not_signed_by_the_embedded_key()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // A length prefix, then 128 bytes that are zero except the last, then UTF-16 text.
            // These bytes are not signed by the embedded key, so they must be refused, as null
            // must be.
            byte[] signature = new byte[128];
            signature[127] = 1;
            writer.Write(signature.Length);
            writer.Write(signature);
            writer.Write(System.Text.Encoding.Unicode.GetBytes("NAME|someone"));

            Assert.False(ActivationLicenseProvider.LicenseData2.LoadKeys(stream.ToArray()));
            Assert.False(ActivationLicenseProvider.LicenseData2.LoadKeys(null));
        }

        [Fact]
        public void EncryptRaw_raises_to_the_exponent_modulo_the_modulus_and_rejects_bad_input()
        {
            // A toy key: 3233 = 61 * 53, exponent 17; two-byte blocks.
            var store = new ActivationLicenseProvider.KeyStore(16)
            {
                Modulus = new ActivationLicenseProvider.KeyBlob(new byte[] { 0x0c, 0xa1 }),
                Exponent = new ActivationLicenseProvider.KeyBlob(new byte[] { 17 }),
            };

            byte[] result = store.EncryptRaw(new byte[] { 0x00, 0x41 });

            // The block 0x00 0x41 is 65, and 65^17 mod 3233 is 2790, which is 0x0a 0xe6.
            int expected = (int)BigInteger.ModPow(65, 17, 3233);
            Assert.Equal(new[] { (byte)(expected >> 8), (byte)expected }, result);
            // One byte where the modulus takes two is rejected for its length.
            Assert.Throws<ArgumentException>(() => store.EncryptRaw(new byte[] { 0x41 }));
            // A block equal to the modulus, 3233, is rejected: it is not below the modulus.
            Assert.Throws<ArgumentException>(() => store.EncryptRaw(new byte[] { 0x0c, 0xa1 }));
        }

        [Fact]
        public void FormatKeySegments_copies_the_enabled_slices_and_fills_the_others()
        {
            const string serial = "AAAA-BBBB-CCCC-DDDD-EEEE-FFFF";

            // One flag per segment: segments 1, 3, 5 and 6 are copied, and 2 and 4 are filled
            // instead.
            string key = ActivationLicenseProvider.FormatKeySegments(serial, true, false, true, false, true, true);

            Assert.StartsWith("AAAABBBB", key);
            Assert.Contains("DDDD", key);
            Assert.EndsWith("FFFF", key);
            Assert.DoesNotContain("CCCC", key);
            Assert.DoesNotContain("EEEE", key);
            // Other text in the disabled segments gives the same key, so the fill never depends on
            // them.
            Assert.Equal(key, ActivationLicenseProvider.FormatKeySegments("AAAA-BBBB-XXXX-DDDD-YYYY-FFFF", true, false, true, false, true, true));
        }

        [Fact]
        public void BuildKey_is_stable_for_the_same_flags_and_changes_with_a_flag()
        {
            string key = ActivationLicenseProvider.BuildKey(true, true, false, true, true, false);

            Assert.Equal(key, ActivationLicenseProvider.BuildKey(true, true, false, true, true, false));
            // Clearing the second flag alone must change the key.
            Assert.NotEqual(key, ActivationLicenseProvider.BuildKey(true, false, false, true, true, false));
        }
    }
}
