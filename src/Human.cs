using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Human : AnimalView
{
    public void ReloadAccessoryModel() { throw new System.NotImplementedException(); }
    public void UpdateHairColor() { throw new System.NotImplementedException(); }
    public void UpdateHandItem() { throw new System.NotImplementedException(); }
    public bool IsCanPutItemAction { get; set; }
    public bool IsStayZoneTag(WorldData.Tag a0) { throw new System.NotImplementedException(); }
    public void RemoveHandItem() { throw new System.NotImplementedException(); }
    public void StartEatLunchAction() { throw new System.NotImplementedException(); }
    public void StartPutItemAction() { throw new System.NotImplementedException(); }
    public void ZoneAction(WorldData.Tag a0) { throw new System.NotImplementedException(); }
}
