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
        ValbenixGem.Login(Response);
        base.success();
    }
}
