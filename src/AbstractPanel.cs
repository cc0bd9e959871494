using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AbstractPanel : AbstractWidget
{
    public void addMaskColliderBlack() { throw new System.NotImplementedException(); }
    public void addNowLoadingPanel() { throw new System.NotImplementedException(); }
    public void addNowLoadingPanel(Color a0, Vector3 a1) { throw new System.NotImplementedException(); }
    public void addCommonParts(string a0, bool a1 = false, bool a2 = false) { throw new System.NotImplementedException(); }
    public void addMaskCollider(Color a0, Action a1) { throw new System.NotImplementedException(); }
    public AbstractPanel.CloseDelegate closeDelegate { get; set; }
    public void FadeIn(FadeFinishDelegate a0, float a1) { throw new System.NotImplementedException(); }
    public Color GetMaskColliderColor() { throw new System.NotImplementedException(); }
    protected virtual void initialize() { throw new System.NotImplementedException(); }
    public bool IsFade { get; set; }
    public bool PanelEnabled { get; set; }
    public void removeNowLoadingPanel() { throw new System.NotImplementedException(); }
    public void SetMaskColliderColor(Color a0) { throw new System.NotImplementedException(); }
    public ToggleController toggleController { get; set; }
    protected virtual void addMaskCollider() { throw new System.NotImplementedException(); }
    protected virtual void setPanelEnabled(bool a0) { throw new System.NotImplementedException(); }
    public virtual void Close() { throw new System.NotImplementedException(); }
    protected virtual void alertCloseButtonClick() { throw new System.NotImplementedException(); }
    protected virtual bool isEnableButtons { get; set; }
    public virtual void CloseButtonClick() { throw new System.NotImplementedException(); }
    public delegate void CloseDelegate();
}
