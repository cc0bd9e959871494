/*
 * Holds the version string and maintenance flag read once from a parsed JSON row; neither value
 * changes after construction.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター バージョン行 (メンテナンス確認)
/// </summary>
[Serializable]
public partial class MasterVersion
{
	private string version;
	private bool isMaintenance;

	public string Version { get { return version; } }
	public bool IsMaintenance { get { return isMaintenance; } }

	public MasterVersion(Dictionary<string, object> json)
	{
		version = MasterRow.Str(json, "version");
		isMaintenance = MasterRow.Bool(json, "maintenance");
	}
}
