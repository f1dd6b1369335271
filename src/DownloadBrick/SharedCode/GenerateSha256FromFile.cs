/*
 * Hashes a file's whole contents with SHA-256 and returns the digest as an uppercase hexadecimal
 * string with no separators.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace DownloadBrick.SharedCode
{
    public static class GenerateSha256FromFile
    {
        public static string GenerateSha256(string filePath)
        {
            string hash = string.Empty;

            FileStream stream = File.OpenRead(filePath);
            stream.Seek(0, SeekOrigin.Begin);

            using (SHA256Managed sha256 = new SHA256Managed())
            {
                byte[] checksum = sha256.ComputeHash(stream);
                // BitConverter gives pairs like "0A-1F-..."; dropping the dashes leaves 64 hex
                // characters for the 32-byte digest.
                hash = BitConverter.ToString(checksum).Replace("-", String.Empty);
            }

            stream.Close();

            return hash;
        }
    }
}
