/*
 * Builds a command packet: a two-byte command ID followed by each data entry in order, where
 * entries flagged in isStringParameter are preceded by a two-byte length. A first pass sizes the
 * buffer and records an optional prefix per entry. A second pass copies the command, prefixes and
 * entries into it.
 */
using System.Collections;
using UnityEngine;
using System;

public class TeldatiaPackage
{
    public static byte[] GetDataBytes(short commandID, ArrayList datas, bool[] isStringParameter = null)
    {
        ArrayList fullDatas = new ArrayList();
        int total = 2;// 2 bytes => commandID    
        byte[] newData;

        // With no data, the packet is only the command ID.
        if (datas != null)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                byte[] currentBytes = (byte[])datas[i];
                // The length prefix is a short, so an entry longer than short.MaxValue is logged
                // and ends the sizing pass.
                if (currentBytes.Length > short.MaxValue)
                {
                    Debug.LogError("data lenght is overflow!! index = " + i);
					break;
                }

                total += currentBytes.Length;

                // A non-null isStringParameter must have at least as many flags as datas has
                // entries; a true flag adds a two-byte length prefix.
                if (isStringParameter != null && isStringParameter[i])
                {
                    byte[] length = TeldatiaTools.FromShort((short)currentBytes.Length);
                    fullDatas.Add(length);
                    total += 2;// 2 bytes => length
                }
                else
                {
                    Debug.Log("parameter type is not string !");
                    // A null slot keeps fullDatas aligned with datas, so the copy loop can use the
                    // same index.
                    byte[] nullData = null;
                    fullDatas.Add(nullData);
                }
            }

            newData = new byte[total];
            byte[] commandBytes = TeldatiaTools.FromShort(commandID);
            Array.Copy(commandBytes, 0, newData, 0, commandBytes.Length);
            // From here total is the write offset. Example: flags [true, false] with entries of 3
            // and 4 bytes give 2+2+3+4 = 11 bytes, laid out as command, length, 3 bytes, 4 bytes.
            total = commandBytes.Length;

            for (int i = 0; i < datas.Count; i++)
            {
                byte[] currentBytes = (byte[])datas[i];
                byte[] leng = (byte[])fullDatas[i];

                if (leng != null)
                {
                    Array.Copy(leng, 0, newData, total, leng.Length);
                    total += leng.Length;
                }

                Array.Copy(currentBytes, 0, newData, total, currentBytes.Length);

                total += currentBytes.Length;
            }
        }
        else
        {
            newData = new byte[total];
            byte[] commandBytes = TeldatiaTools.FromShort(commandID);
            Array.Copy(commandBytes, 0, newData, 0, commandBytes.Length);
        }

        Debug.Log("this data lenght = " + newData.Length);

        return newData;
    }
}
