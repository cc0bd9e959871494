using System.Collections.Generic;

/// <summary>
/// プラットフォーム リクエスト/レスポンス.
/// 申請：通信を使って、作ったアカウントでログインする（ジェムをサーバーの値に合わせる）。
/// </summary>
public class LoginRequest : HttpRequest
{
    public LoginRequest(HttpRequest.SuccessDelegate successDelegate, HttpRequest.ErrorDelegate errorDelegate)
        : base(WorldData.MakeSkipParam(), successDelegate, errorDelegate)
    {
    }
    public override string File
    {
        get
        {
            return "login.php";
        }
    }
    protected override void success()
    {
        string key = "boost_limit_date";
        WorldData.InitBoostCom(Response.ContainsKey(key) ? (string)Response[key] : null);
        // The account logged in with, and the server's id for it (the analytics and the gem records carry them).
        WorldData.SaveAccount(UnityEngine.PlayerPrefs.GetString("user_name"), UnityEngine.PlayerPrefs.GetString("user_pass"), -1, Response.ContainsKey("user_id") ? Response["user_id"] : null, false);
        ValbenixGem.Login(Response);
        base.success();
    }
}
