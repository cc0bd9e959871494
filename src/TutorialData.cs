using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 一度だけ見せる説明（ガイド）を、見せたかどうか </summary>
public partial class TutorialData
{
    /// <summary> 説明のガイドIDは この値 + ID </summary>
    public const uint GuideIdBase = 9000;

    List<ID> shown = new List<ID>();

    public bool IsChanged { get; set; }

    public bool IsShown(TutorialData.ID id)
    {
        return shown.Contains(id);
    }

    public void Panel(HumanData man, TutorialData.ID id)
    {
        Panel(man, id, null, true);
    }

    /// <summary>
    /// Shows the guide of id to the player; with once, only the first time. close is passed on
    /// to the guide panel.
    /// </summary>
    public void Panel(HumanData man, TutorialData.ID id, AbstractPanel.CloseDelegate close, bool once)
    {
        if (man == null || !man.IsPlayer) { return; }
        if (once && shown.Contains(id)) { return; }
        AbstractRoot root = AbstractRoot.Find();
        if (root == null) { return; }
        if (!shown.Contains(id)) {
            shown.Add(id);
            IsChanged = true;
        }
        root.AddGuidePanel(GuideIdBase + (uint)id, close);
    }

    public void Save5792()
    {
        SaveManager.Write(shown.Count);
        foreach (ID id in shown) { SaveManager.Write((int)id); }
    }

    public static TutorialData Load5792()
    {
        TutorialData t = new TutorialData();
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) { t.shown.Add((ID)SaveManager.ReadInt()); }
        return t;
    }

    public enum ID
    {
        AttackSP,
        UsedLoom,
        UsedPharmacy,
        UseCraft,
        MakeCheese,
        MakeBottle,
        FinishedCheese,
        FinishedBottle,
        SellNode,
        BuyItem,
        WarningGEM,
    }
}
