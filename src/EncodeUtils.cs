/*
 * Returns the MD5 of the text's ASCII bytes as 32 lowercase hex characters.
 */
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class EncodeUtils : MonoBehaviour
{
    public static string MD5Hash(string text)
    {
        MD5 md5 = new MD5CryptoServiceProvider();

        // Non-ASCII characters become '?' before hashing; the digest is read back from md5.Hash.
        md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(text));
        byte[] result = md5.Hash;

        StringBuilder strBuilder = new StringBuilder();
        for (int i = 0; i < result.Length; i++)
        {
            strBuilder.Append(result[i].ToString("x2"));
        }

        return strBuilder.ToString();
    }
}
