/*
 * Static byte helpers: splits a short into two big-endian bytes, reverses a byte array, and
 * renders a byte range as uppercase hexadecimal through a 16-entry digit table.
 */
using UnityEngine;

public class TeldatiaTools
{

    private static char[] HEX_ARRAY = { '0', '1', '2', '3', '4', '5', '6', '7', '8',
													'9', 'A', 'B', 'C', 'D', 'E', 'F' };

    public static byte[] FromShort(short number)
    {
        // Example: 0x1234 gives { 0x12, 0x34 }; -2 (0xFFFE) gives { 0xFF, 0xFE }.
        return new byte[] { (byte)(number >> 8), (byte)(number & 0xff) };
    }

    public static byte[] FromBytes(byte[] bit)
    {
        // Reverses in place, so the caller's array is changed and that same instance is returned.
        System.Array.Reverse(bit);
        return bit;
    }

    public static string byte2Hex(byte[] input_data, int offset, int length)
    {

        // Null or empty input returns an empty string; an offset or length running past the array
        // end throws inside the try, which logs and returns null instead.
        if (input_data == null || input_data.Length < 1)
            return "";

        try
        {
            char[] retStr = new char[length * 2];
            int idx = 0;
            for (int i = offset; i < offset + length; i++)
            {
                int ch = input_data[i];
                // Each byte yields its high nibble, then its low nibble; 0xAB (171) gives 171 >> 4
                // = 10 and 171 & 15 = 11, which are 'A' then 'B'.
                retStr[idx++] = HEX_ARRAY[(ch >> 4) & 0x0F];
                retStr[idx++] = HEX_ARRAY[ch & 0x0F];
            }
            return new string(retStr);
        }
        catch(System.Exception e)
        {
            Debug.Log("error : " + e.ToString());
            return null;
        }
       
    }
}
