/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the 32-character lowercase hex digest.
 */
using System.Security.Cryptography;
using System.Text;

namespace Assets.OO.Scripts.Advertisement
{
    public static class GoogleMobileHandler
    {
        public static string Md5Sum(string _value)
        {
            return System.Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(_value))).ToLowerInvariant();
        }
    }
}
