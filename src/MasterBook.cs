using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterBook
{
    public MasterBook(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
