// The string table and the resource sections that the original build hid from a reader are not
// part of this source. They stay hidden: DecryptString gives an empty string, TryDecryptSection
// gives false, and the type tokens in TypeHandles resolve to no type. The hash and the cipher that
// the licence format needs are real.
using System;
using System.Security.Cryptography;

namespace App.Resources
{
    internal static class ResourceDecryptor
    {
        internal static string DecryptString(int index)
        {
            return "";
        }

        internal static bool TryDecryptSection(int index)
        {
            return false;
        }

        /// <summary>
        /// The 16-byte hash that hardware keys, licence hashes and signatures are built from.
        /// </summary>
        internal static byte[] ComputeHash(byte[] data)
        {
            using (MD5 md5 = MD5.Create()) return md5.ComputeHash(data);
        }

        /// <summary>
        /// The block cipher of the licence format; callers set CBC and pass a 32-byte key and a
        /// 16-byte IV.
        /// </summary>
        internal static SymmetricAlgorithm CreateAlgorithm()
        {
            return Aes.Create();
        }
    }
}

namespace c
{
    internal static class TypeHandles
    {
        /// <summary>
        /// The tokens are hidden references into the original build; none is resolved, so every
        /// token gives the empty handle.
        /// </summary>
        internal static RuntimeTypeHandle e53w34m968awCm9P85taUZe(int token)
        {
            return default(RuntimeTypeHandle);
        }
    }
}
