using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// セーブファイルの置き場 (Application.persistentDataPath). Writes go to "name.tmp" beside the
/// real file; FinalyzeSaveTemp commits them together, so a save that stops half way leaves the
/// last whole set in place.
/// </summary>
public partial class FileManager
{
    const string tempExt = ".tmp";

    static FileManager defaultManager;

    /// <summary> GameSystem がまだ無い時に使う </summary>
    public static FileManager Default
    {
        get {
            if (defaultManager == null) { defaultManager = new FileManager(); }
            return defaultManager;
        }
    }

    public string DataPath
    {
        get { return Application.persistentDataPath; }
    }

    public string GetPath(string name)
    {
        return Path.Combine(DataPath, name);
    }

    public bool Exists(string name)
    {
        return File.Exists(GetPath(name));
    }

    /// <summary> name の一時ファイルを新しく作る </summary>
    public Stream OpenWriteTemp(string name)
    {
        Directory.CreateDirectory(DataPath);
        return new FileStream(GetPath(name) + tempExt, FileMode.Create, FileAccess.Write);
    }

    /// <summary> 確定済みの name を読む。無ければ null </summary>
    public Stream OpenRead(string name)
    {
        string path = GetPath(name);
        if (!File.Exists(path)) { return null; }
        return new MemoryStream(File.ReadAllBytes(path));
    }

    public bool WriteVersionText(string name, string version)
    {
        try {
            Directory.CreateDirectory(DataPath);
            File.WriteAllText(GetPath(name) + tempExt, version);
        } catch (Exception e) {
            Debug.LogWarning("FileManager.WriteVersionText : " + e.Message);
            return false;
        }
        return true;
    }

    /// <summary> 確定済みのバージョン文字列。無ければ null </summary>
    public string ReadVersionText(string name)
    {
        string path = GetPath(name);
        return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
    }

    /// <summary> 前回の書きかけ（一時ファイル）を捨てる </summary>
    public void ClearSaveTemp()
    {
        if (!Directory.Exists(DataPath)) { return; }
        foreach (string tmp in Directory.GetFiles(DataPath, "*" + tempExt)) {
            File.Delete(tmp);
        }
    }

    /// <summary>
    /// Commits every temp file of this save pass over its real file. serverSaved tells that the
    /// same set was also sent to the server; the local files are committed either way.
    /// </summary>
    public void FinalyzeSaveTemp(bool serverSaved)
    {
        if (!Directory.Exists(DataPath)) { return; }
        foreach (string tmp in Directory.GetFiles(DataPath, "*" + tempExt)) {
            File.Move(tmp, tmp.Substring(0, tmp.Length - tempExt.Length), true);
        }
    }

    /// <summary> 簡易セーブ（プレイヤーの一時保存）を消す </summary>
    public void DeleteLocalSavePC()
    {
        string path = GetPath(WorldData.localPcSaveFileName);
        if (File.Exists(path)) { File.Delete(path); }
    }

    /// <summary>
    /// Reads an object of the old compressed save (zlib stream of a .NET binary-serialized
    /// object). Returns null when there is no such file. The binary object serializer does not
    /// exist on this runtime, so an old file cannot be turned back into objects: it is reported
    /// (unless quiet) and read as absent.
    /// </summary>
    public object ReadCompressObj(string name, bool quiet)
    {
        string path = GetPath(name);
        if (!File.Exists(path)) { return null; }
        if (!quiet) { Debug.LogWarning("FileManager.ReadCompressObj : the old object format of " + name + " cannot be read"); }
        return null;
    }
}
