using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HumanListPanel : AbstractListPanel
{
    public GameObject createCell(HumanData a0) { throw new System.NotImplementedException(); }
    public static IComparer<HumanData> AgeDescendingSortFunc { get; set; }
    public void CloseAll() { throw new System.NotImplementedException(); }
    public List<HumanData> getHumanList() { throw new System.NotImplementedException(); }
    public virtual void OnValueChangeTypePullDown() { throw new System.NotImplementedException(); }
    public virtual void OnValueChangeSortPullDown() { throw new System.NotImplementedException(); }
}
