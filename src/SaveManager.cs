using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SaveManager
{
    public static void CloseSave() { throw new System.NotImplementedException(); }
    public static bool CreateOpen(string a0) { throw new System.NotImplementedException(); }
    public static void Dispose() { throw new System.NotImplementedException(); }
    public static AccessoryData ReadAccessoryData() { throw new System.NotImplementedException(); }
    public static uint[] ReadArrayUInt() { throw new System.NotImplementedException(); }
    public static bool ReadBool() { throw new System.NotImplementedException(); }
    public static byte ReadByte() { throw new System.NotImplementedException(); }
    public static CostumeData ReadCostumeData() { throw new System.NotImplementedException(); }
    public static DateTime ReadDateTime() { throw new System.NotImplementedException(); }
    public static Dictionary<uint, int> ReadDictUintInt() { throw new System.NotImplementedException(); }
    public static GameDate ReadGameDate() { throw new System.NotImplementedException(); }
    public static int ReadInt() { throw new System.NotImplementedException(); }
    public static JobTitle ReadJobTitle() { throw new System.NotImplementedException(); }
    public static List<HumanData> ReadListHumanData() { throw new System.NotImplementedException(); }
    public static List<ManID> ReadListManID() { throw new System.NotImplementedException(); }
    public static ManID ReadManID() { throw new System.NotImplementedException(); }
    public static NativeAbility ReadNativeAbility() { throw new System.NotImplementedException(); }
    public static PersonalityData ReadPersonalityData() { throw new System.NotImplementedException(); }
    public static sbyte ReadSByte() { throw new System.NotImplementedException(); }
    public static short ReadShort() { throw new System.NotImplementedException(); }
    public static uint ReadUInt() { throw new System.NotImplementedException(); }
    public static ushort ReadUShort() { throw new System.NotImplementedException(); }
    public static bool Write(ManID a0) { throw new System.NotImplementedException(); }
    public static bool Write(bool a0) { throw new System.NotImplementedException(); }
    public static bool Write(byte a0) { throw new System.NotImplementedException(); }
    public static bool Write(sbyte a0) { throw new System.NotImplementedException(); }
    public static bool Write(ushort a0) { throw new System.NotImplementedException(); }
    public static bool Write(int a0) { throw new System.NotImplementedException(); }
    public static bool Write(uint a0) { throw new System.NotImplementedException(); }
    public static bool Write(DateTime a0) { throw new System.NotImplementedException(); }
    public static bool Write(List<HumanData> a0) { throw new System.NotImplementedException(); }
}
