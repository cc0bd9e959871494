using System;

/// <summary>
/// セーブデータバージョン
/// </summary>
[System.Serializable]
public class SaveVersion
{
	/// <summary>
	/// 最後に更新したバージョン名
	/// </summary>
	string valVersion;
		
	/// <summary>
	/// 歴代のバージョン
	/// </summary>
	[NonSerialized]
	static readonly string[] currentVersions = new string[]
	{
		"save201703170",
		"save201610070",
		"save201607200",
		"save201504280",
	};

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SaveVersion()
	{
		// A new save is stamped with the first entry, so the newest version must stay at the head
		// of the list.
		this.valVersion = currentVersions[0];
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SaveVersion(string ver)
	{
		this.valVersion = ver;
	}

	/// <summary>
	/// valVersionを取得する
	/// </summary>
	public string Version { get { return this.valVersion; } }

	/// <summary>
	/// valVersionを数値に変換して取得する
	/// </summary>
	public int VersionNumber { get { return versionToInt(this.valVersion); } }

	/// <summary>
	/// バージョンを数値に変換する
	/// </summary>
	static int versionToInt(string version)
	{
		if (version != null)
		{
			// Strips the "save" prefix so versions compare as integers, e.g. "save201703170"
			// becomes 201703170; a null version counts as 0, older than any listed one.
			return (UnityUtility.ParseInt(version.Replace("save", string.Empty)));
		}
		return (0);
	}

	/// <summary>
	/// 新型のセーブかどうか
	/// </summary>
	public bool IsNewSave5792
	{
		get
		{
			return (versionToInt("save201703170") <= this.VersionNumber);
		}
	}

	/// <summary>
	/// 既知のバージョンのセーブかどうか
	/// </summary>
	public bool IsCurrentVersion
	{
		get
		{
			for (int i = 0; i < currentVersions.Length; ++i)
			{
				// Compares the exact string, so a version missing from the list reads as unknown
				// even if its number falls between listed ones.
				if (currentVersions[i].Equals(this.valVersion))
				{
					return (true);
				}
			}
			return (false);
		}
	}

	/// <summary>
	/// valVersionが2016/10/07より前のバージョンのセーブデータかどうかを取得する
	/// </summary>
	public bool IsVersionBefore201610070
	{
		get
		{
			// A null or unparsable version yields a low number and so counts as an older save.
			return (this.VersionNumber < versionToInt("save201610070"));
		}
	}
}
