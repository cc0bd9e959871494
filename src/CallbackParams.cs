using System;

/// <summary>
/// プッシュ通知から起動した時の引数 (JSON)
/// </summary>
public partial class CallbackParams
{
	public string id;
}
