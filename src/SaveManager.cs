/*
 * Shares one static writer and reader between all save and load calls; opening either side first
 * closes both. Callers open a file, make a fixed series of Write or Read calls, then close it, and
 * the two series must match value for value. Write methods return false on failure instead of
 * throwing. Read methods throw if nothing is open or the data runs out. Types without a dedicated
 * format go through WriteObject and ReadObject, which call that type's own Save5792 or Load5792 by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 分割セーブファイルの逐次書き込み・読み込み (5792形式).
/// One file is open at a time: CreateOpen writes a temp file that FileManager.FinalyzeSaveTemp
/// commits; OpenRead reads a committed file. Values are little-endian, in the order the callers
/// write them.
/// </summary>
public static partial class SaveManager
{
    static BinaryWriter writer;
    static BinaryReader reader;

    static FileManager fileManager
    {
        // Falls back to FileManager.Default when the game system or its FileManager is not ready.
        get { return GameSystem.Instance != null && GameSystem.Instance.FileManager != null ? GameSystem.Instance.FileManager : FileManager.Default; }
    }

    //=== 書き込み

    /// <summary> name の一時ファイルを書き込み用に開く </summary>
    public static bool CreateOpen(string name)
    {
        // Closes any open reader or writer first, because both share this static state.
        Dispose();
        try {
            writer = new BinaryWriter(fileManager.OpenWriteTemp(name));
        } catch (Exception e) {
            Debug.LogWarning("SaveManager.CreateOpen " + name + " : " + e.Message);
            writer = null;
        }
        return writer != null;
    }

    public static void CloseSave()
    {
        if (writer != null) {
            // Flushes before closing so buffered bytes reach the temp file.
            writer.Flush();
            writer.Close();
            writer = null;
        }
    }

    /// <summary> 開いているファイルを全て閉じる </summary>
    public static void Dispose()
    {
        CloseSave();
        CloseRead();
    }

    static bool write(Action<BinaryWriter> w)
    {
        // With no open file every write returns false; an exception from the writer is logged and
        // also returns false.
        if (writer == null) { return false; }
        try {
            w(writer);
        } catch (Exception e) {
            Debug.LogWarning("SaveManager.Write : " + e.Message);
            return false;
        }
        return true;
    }

    public static bool Write(bool v) { return write(w => w.Write(v)); }
    public static bool Write(byte v) { return write(w => w.Write(v)); }
    public static bool Write(sbyte v) { return write(w => w.Write(v)); }
    public static bool Write(short v) { return write(w => w.Write(v)); }
    public static bool Write(ushort v) { return write(w => w.Write(v)); }
    public static bool Write(int v) { return write(w => w.Write(v)); }
    public static bool Write(uint v) { return write(w => w.Write(v)); }
    public static bool Write(float v) { return write(w => w.Write(v)); }
    /// <summary>
    /// Stored as the 64-bit ToBinary value, which ReadDateTime turns back into the same DateTime,
    /// including its Kind, through FromBinary.
    /// </summary>
    public static bool Write(DateTime v) { return write(w => w.Write(v.ToBinary())); }

    /// <summary> null は空文字と区別して書く </summary>
    public static bool Write(string v)
    {
        // A bool flag comes first and the string follows only when it is non-null, so an empty
        // string and null read back as different values.
        if (!Write(v != null)) { return false; }
        return v == null || write(w => w.Write(v));
    }

    /// <summary> 人のIDだけ書く。null は 0 </summary>
    public static bool Write(ManID v)
    {
        // A null ManID is written as 0, and ReadManID turns 0 back into null.
        return Write(v == null ? 0u : v.Who);
    }

    public static bool Write(GameDate v)
    {
        // A null date is written as 0. ReadGameDate always builds a GameDate, so null reads back
        // as new GameDate(0).
        return Write(v == null ? 0 : v.Value);
    }

    /// <summary> 人のIDの並び。null と空はどちらも 0 件 </summary>
    public static bool Write(List<HumanData> list)
    {
        int n = list == null ? 0 : list.Count;
        if (!Write(n)) { return false; }
        for (int i = 0; i < n; i++) {
            // Only each human's ManId is stored, so every entry must be non-null;
            // ReadListHumanData looks the humans up again.
            if (!Write(list[i].ManId)) { return false; }
        }
        return true;
    }

    public static bool Write(List<ManID> list)
    {
        int n = list == null ? 0 : list.Count;
        if (!Write(n)) { return false; }
        for (int i = 0; i < n; i++) {
            if (!Write(list[i])) { return false; }
        }
        return true;
    }

    public static bool Write(Dictionary<uint, int> dic)
    {
        int n = dic == null ? 0 : dic.Count;
        if (!Write(n)) { return false; }
        if (dic != null) {
            foreach (var p in dic) {
                // Stops at the first failed write and leaves the stream partly written.
                if (!Write(p.Key) || !Write(p.Value)) { return false; }
            }
        }
        return true;
    }

    public static bool Write(uint[] array)
    {
        // A null array is written with count -1 so ReadArrayUInt can return null; an empty array
        // writes 0.
        int n = array == null ? -1 : array.Length;
        if (!Write(n)) { return false; }
        for (int i = 0; i < n; i++) {
            if (!Write(array[i])) { return false; }
        }
        return true;
    }

    //=== 読み込み

    /// <summary> セーブ済みの name を読み込み用に開く。無ければ false </summary>
    public static bool OpenRead(string name)
    {
        Dispose();
        // A null stream means the file is absent, and no reader is set.
        Stream s = fileManager.OpenRead(name);
        if (s == null) { return false; }
        reader = new BinaryReader(s);
        return true;
    }

    public static void CloseRead()
    {
        if (reader != null) {
            reader.Close();
            reader = null;
        }
    }

    /// <summary> 開いているファイルを最後まで読んだか </summary>
    public static bool IsEndOfRead
    {
        // True when no file is open, so a read loop can end on it without checking for null.
        get { return reader == null || reader.BaseStream.Position >= reader.BaseStream.Length; }
    }

    /// <summary>
    /// These reads need a file opened by OpenRead; with none open, they throw.
    /// </summary>
    public static bool ReadBool() { return reader.ReadBoolean(); }
    public static byte ReadByte() { return reader.ReadByte(); }
    public static sbyte ReadSByte() { return reader.ReadSByte(); }
    public static short ReadShort() { return reader.ReadInt16(); }
    public static ushort ReadUShort() { return reader.ReadUInt16(); }
    public static int ReadInt() { return reader.ReadInt32(); }
    public static uint ReadUInt() { return reader.ReadUInt32(); }
    public static float ReadFloat() { return reader.ReadSingle(); }
    public static DateTime ReadDateTime() { return DateTime.FromBinary(reader.ReadInt64()); }

    public static string ReadString()
    {
        return ReadBool() ? reader.ReadString() : null;
    }

    public static GameDate ReadGameDate()
    {
        return new GameDate(ReadInt());
    }

    public static ManID ReadManID()
    {
        uint who = ReadUInt();
        return who == 0 ? null : new ManID(who);
    }

    public static List<ManID> ReadListManID()
    {
        int n = ReadInt();
        // Every id is kept, including 0 entries, which become null.
        List<ManID> list = new List<ManID>(n);
        for (int i = 0; i < n; i++) {
            list.Add(ReadManID());
        }
        return list;
    }

    /// <summary>
    /// Resolves each id among the animals already loaded; ids of missing humans are dropped. An
    /// empty list reads back as null (nothing cached).
    /// </summary>
    public static List<HumanData> ReadListHumanData()
    {
        int n = ReadInt();
        // A count of 0 or less gives null, not an empty list.
        if (n <= 0) { return null; }
        List<HumanData> list = new List<HumanData>(n);
        for (int i = 0; i < n; i++) {
            uint id = ReadUInt();
            // Searches all loaded animals linearly for each id. Ids that are missing or not human
            // are skipped, so the list can be shorter than n.
            AnimalData a = WorldData.ListAnimals != null ? WorldData.ListAnimals.Find(x => x.AnimalId == id) : null;
            if (a != null && a.IsHuman) {
                list.Add(a.GetHuman);
            }
        }
        return list;
    }

    public static Dictionary<uint, int> ReadDictUintInt()
    {
        int n = ReadInt();
        Dictionary<uint, int> dic = new Dictionary<uint, int>(n);
        for (int i = 0; i < n; i++) {
            uint k = ReadUInt();
            // A repeated key keeps the last value read.
            dic[k] = ReadInt();
        }
        return dic;
    }

    public static uint[] ReadArrayUInt()
    {
        int n = ReadInt();
        if (n < 0) { return null; }
        uint[] array = new uint[n];
        for (int i = 0; i < n; i++) {
            array[i] = ReadUInt();
        }
        return array;
    }

    // Each of these objects reads itself through its own static Load5792, the mirror of its Save5792.
    public static NativeAbility ReadNativeAbility() { return ReadObject<NativeAbility>(); }
    public static PersonalityData ReadPersonalityData() { return ReadObject<PersonalityData>(); }
    public static JobTitle ReadJobTitle() { return ReadObject<JobTitle>(); }
    public static AccessoryData ReadAccessoryData() { return ReadObject<AccessoryData>(); }
    public static CostumeData ReadCostumeData() { return ReadObject<CostumeData>(); }

    /// <summary> T の static Load5792() で一つ読む </summary>
    public static T ReadObject<T>() where T : class
    {
        // Looks for a static, parameterless Load5792, public or not; a type without one throws
        // MissingMethodException.
        MethodInfo m = typeof(T).GetMethod("Load5792", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null);
        if (m == null) {
            throw new MissingMethodException(typeof(T).Name, "Load5792");
        }
        try {
            return (T)m.Invoke(null, null);
        } catch (TargetInvocationException e) {
            // Rethrows the exception raised inside Load5792 instead of the reflection wrapper.
            throw e.InnerException;
        }
    }
}

public static partial class SaveManager
{
    /// <summary> obj の Save5792() で書く（ReadObject の対） </summary>
    public static bool WriteObject(object obj)
    {
        // obj must not be null. The instance Save5792 may be public or not and must take no
        // arguments.
        MethodInfo m = obj.GetType().GetMethod("Save5792", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
        if (m == null) {
            throw new MissingMethodException(obj.GetType().Name, "Save5792");
        }
        try {
            object r = m.Invoke(obj, null);
            // A bool result is passed through. A void method gives null here, which counts as
            // success.
            return !(r is bool) || (bool)r;
        } catch (TargetInvocationException e) {
            throw e.InnerException;
        }
    }
}
