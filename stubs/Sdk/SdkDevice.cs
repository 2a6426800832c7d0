// Shared by the analytics stand-ins: the device id an SDK reports, derived from the data folder that stands for the device.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

internal static class SdkDevice
{
    internal static string Id(string sdk)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(sdk + "|" + Application.persistentDataPath));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }
}
