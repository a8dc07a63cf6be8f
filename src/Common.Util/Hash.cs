/*
 * Turns a string or a whole file's contents into a lowercase hexadecimal MD5 or SHA-256 digest.
 * Each public method first checks its argument with Require.That, which throws ArgumentException
 * on failure. It then turns the input into bytes: a string is encoded as UTF-8 and a file is read
 * fully into memory. The bytes go to the shared generic ComputeHashWith, whose type parameter
 * picks the algorithm.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.CompilerServices;
using Common.Annotations;

namespace Common.Util
{
    public static class Hash
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static string Md5FromString([NotNull] string str)
        {
            Require.That(str != null, "The string must not be null.");
            // Encoding as UTF-8 fixes the byte form, so the same text gives the same digest
            // whatever the machine's default encoding is.
            byte[] bytes = Encoding.GetEncoding("UTF-8").GetBytes(str);
            return ComputeHashWith<MD5CryptoServiceProvider>(bytes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static string Md5FromFile([NotNull] string filename)
        {
            Require.That(filename != null, "The filename must not be null.");
            // A missing file is reported as an ArgumentException carrying this message, before
            // ReadAllBytes is reached.
            Require.That(File.Exists(filename), "The specified file does not exist.");
            byte[] bytes = File.ReadAllBytes(filename);
            return ComputeHashWith<MD5CryptoServiceProvider>(bytes);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static string Sha256FromString([NotNull] string str)
        {
            Require.That(str != null, "The string must not be null.");
            byte[] bytes = Encoding.GetEncoding("UTF-8").GetBytes(str);
            return ComputeHashWith<SHA256CryptoServiceProvider>(bytes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static string Sha256FromFile([NotNull] string filename)
        {
            Require.That(filename != null, "The filename must not be null.");
            Require.That(File.Exists(filename), "The specified file does not exist.");
            byte[] bytes = File.ReadAllBytes(filename);
            return ComputeHashWith<SHA256CryptoServiceProvider>(bytes);
        }


        /// <summary>
        /// The new() constraint lets the method create the provider itself, and the using block
        /// disposes it after the single ComputeHash call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ComputeHashWith<THasher>(byte[] data) where THasher : HashAlgorithm, new()
        {
            using (THasher provider = new THasher())
            {
                byte[] hash = provider.ComputeHash(data);

                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // "x2" writes each byte as exactly two lowercase hex digits and keeps leading
                    // zeros, so byte 10 becomes "0a". MD5's 16 bytes therefore give 32 characters,
                    // and SHA-256's 32 bytes give 64.
                    builder.Append(hash[i].ToString("x2"));
                }

                return builder.ToString();
            }
        }
    }
}
