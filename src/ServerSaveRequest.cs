/*
 * Builds the upload request for save.php. The static makeParam runs during construction: it starts
 * from WorldData.MakeSkipParam and adds every file in the FileManager data folder that is the
 * version file or whose name ends in "_d". Each file's bytes go in Base64 under the key "file_"
 * plus the file name.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// インターネットセーブ：ローカルに書き終えたセーブファイル（バージョンと分割ファイル）をサーバーへ送る
/// </summary>
public class ServerSaveRequest : HttpRequest
{
    public ServerSaveRequest(HttpRequest.SuccessDelegate successDelegate, HttpRequest.ErrorDelegate errorDelegate)
        : base(makeParam(), successDelegate, errorDelegate)
    {
    }

    public override string File { get { return "save.php"; } }

    private static Dictionary<string, string> makeParam()
    {
        Dictionary<string, string> dic = WorldData.MakeSkipParam();
        FileManager fm = GameSystem.Instance.FileManager;
        foreach (string path in Directory.GetFiles(fm.DataPath)) {
            string name = Path.GetFileName(path);
            if (name == WorldData.fileNameVersion || name.EndsWith("_d")) {
                dic["file_" + name] = Convert.ToBase64String(System.IO.File.ReadAllBytes(path));
            }
        }
        return dic;
    }
}
