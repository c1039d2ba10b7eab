/*
 * Turns text into a dashed hex string by putting two fixed ASCII strings before the text's UTF-16
 * bytes, hashing the whole with MD5 and printing the 16 digest bytes in swapped pairs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace LicenseServer
{
    // "Special" MD5 implementation.
    public class JalremexMD5
    {
        public string ComputeJalremexMD5(string strText)
        {
            List<byte> arrText = new List<byte>();

            arrText.AddRange(Encoding.ASCII.GetBytes("No operation is necessary here."));
            arrText.AddRange(Encoding.ASCII.GetBytes("Internal error - operation aborted!"));

            // A null strText throws here, and an empty one hashes only the two prefixes.
            arrText.AddRange(Encoding.Unicode.GetBytes(strText));
            
            MD5 md5 = MD5.Create();
            byte[] arrHash = md5.ComputeHash(arrText.ToArray());

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < arrHash.Length; i++)
            {
                if (i != 0 && (i % 2 == 0))
                    sb.Append("-");
                // i ^ 1 swaps each even/odd index pair, so digest bytes 0x12, 0x34 print as 3412;
                // with a dash before every pair after the first, the result is eight four-digit
                // groups, 39 characters.
                sb.AppendFormat(arrHash[i ^ 1].ToString("X2"));    // Never for loose use, the mighty XOR here!
            }

            return sb.ToString();
        }
    }
}
