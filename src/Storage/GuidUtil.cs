/*
 * Builds a repeatable GUID from a namespace GUID and a name: SHA-1 over the namespace bytes and
 * the UTF-8 name, first 16 hash bytes kept, version and variant bits stamped. Byte order is
 * swapped before hashing and after stamping, so both are done on the standard's big-endian layout
 * rather than Guid's in-memory one.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Zenranix.Modeler.Storage
{
    public static class GuidUtil
    {
        /// <summary>
        /// A name-based GUID (version 5, SHA-1): the same namespace ID and name always give the
        /// same GUID.
        /// </summary>
        public static Guid Create(Guid namespaceID, string name)
        {
            byte[] nsBytes = namespaceID.ToByteArray();
            SwapByteOrder(nsBytes);
            // A null name hashes the same as an empty one.
            byte[] nameBytes = Encoding.UTF8.GetBytes(name ?? "");
            byte[] hash;
            using (var sha1 = SHA1.Create())
            {
                var input = new byte[nsBytes.Length + nameBytes.Length];
                Buffer.BlockCopy(nsBytes, 0, input, 0, nsBytes.Length);
                Buffer.BlockCopy(nameBytes, 0, input, nsBytes.Length, nameBytes.Length);
                hash = sha1.ComputeHash(input);
            }
            var result = new byte[16];
            Array.Copy(hash, result, 16);
            // The high nibble of byte 6 becomes 5 (the version), and byte 8 keeps its low six bits
            // with top bits 10 (the variant).
            result[6] = (byte)((result[6] & 0x0F) | 0x50);
            result[8] = (byte)((result[8] & 0x3F) | 0x80);
            // Turns the network-order bytes back into the layout the Guid constructor expects.
            SwapByteOrder(result);
            return new Guid(result);
        }

        // Guid.ToByteArray gives the first three fields little-endian; RFC 4122 wants network order.
        private static void SwapByteOrder(byte[] guid)
        {
            Swap(guid, 0, 3);
            Swap(guid, 1, 2);
            Swap(guid, 4, 5);
            Swap(guid, 6, 7);
        }

        private static void Swap(byte[] bytes, int a, int b)
        {
            byte t = bytes[a];
            bytes[a] = bytes[b];
            bytes[b] = t;
        }
    }
}
