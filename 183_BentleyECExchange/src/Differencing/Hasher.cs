using System;
using System.IO;
using System.Security.Cryptography;

namespace Bentley.ECExchange.Differencing
{
   /// <summary>
   /// Computes SHA-1 hash values of streams, files and byte arrays as hexadecimal strings.
   /// </summary>
   public sealed class Hasher
   {
      /// <summary>
      /// One shared HashAlgorithm instance serves all calls. ComputeHash on a single instance is
      /// not safe for concurrent callers.
      /// </summary>
      private static HashAlgorithm hash = new SHA1CryptoServiceProvider();

      private Hasher()
      {
      }

      /// <summary>
      /// Will return the hash value of a stream
      /// </summary>
      public static string GetHashValue(Stream stream)
      {
         byte[] hashResult = hash.ComputeHash(stream);
         // Gives 40 uppercase hex characters for the 20-byte SHA-1 result, with the dashes from
         // BitConverter removed.
         return BitConverter.ToString(hashResult).Replace("-", "");
      }

      /// <summary>
      /// Will return the hash value of a file
      /// </summary>
      public static string GetHashValue(string fileName)
      {
         // FileShare.ReadWrite lets the file be hashed while another process has it open for
         // writing, so the result may reflect a file in mid-change. An exception during hashing
         // skips Close.
         FileStream f = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
         string hashValue = GetHashValue(f);
         f.Close();
         return hashValue;
      }

      /// <summary>
      /// Will return the hash value of a byte array
      /// </summary>
      public static string GetHashValue(byte[] bytes)
      {
         byte[] hashResult = hash.ComputeHash(bytes);
         return BitConverter.ToString(hashResult).Replace("-", "");
      }
   }
}
