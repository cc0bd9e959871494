using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HttpManager : MonoBehaviour
{
    public void AddHttpQueue(KpiRequest a0) { throw new System.NotImplementedException(); }
}
