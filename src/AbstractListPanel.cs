using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AbstractListPanel : AbstractPanel
{
    public List<GameObject> cellList { get; set; }
    public GameObject createCell() { throw new System.NotImplementedException(); }
    public GameObject getCell(int a0) { throw new System.NotImplementedException(); }
    public bool IsInitialize { get; set; }
    public bool IsInitializedDepth { get; set; }
    public void openProfilePanel(HumanData a0) { throw new System.NotImplementedException(); }
    public void refleshCellList() { throw new System.NotImplementedException(); }
    public void refleshScrollView() { throw new System.NotImplementedException(); }
    public void removeOverCells(int a0) { throw new System.NotImplementedException(); }
    public UIScrollView ScrollView { get; set; }
    public void setNoCellLabelText(string a0) { throw new System.NotImplementedException(); }
    public void updateNoCellLabel() { throw new System.NotImplementedException(); }
    protected virtual void createCellList() { throw new System.NotImplementedException(); }
    protected virtual void resetScrollViewPosition() { throw new System.NotImplementedException(); }
    public virtual void RefleshCellList() { throw new System.NotImplementedException(); }
}
