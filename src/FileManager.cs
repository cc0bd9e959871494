using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FileManager
{
    public void DeleteLocalSavePC() { throw new System.NotImplementedException(); }
    public void FinalyzeSaveTemp(bool a0) { throw new System.NotImplementedException(); }
    public object ReadCompressObj(string a0, bool a1) { throw new System.NotImplementedException(); }
    public bool WriteVersionText(string a0, string a1) { throw new System.NotImplementedException(); }
}
