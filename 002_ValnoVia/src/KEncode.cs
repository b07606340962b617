/*
 * Forwards encode requests to the native privetor library's kEncode function.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class KEncode
{
    [DllImport("privetor")]
    static extern int kEncode(int ver, string content, string key, byte[] result);

    public static int Encode(int ver, string content, string key, byte[] result)
    {
        // The caller supplies the result buffer, and the native return value comes back unchanged.
        return kEncode(ver, content, key, result);
    }
}
