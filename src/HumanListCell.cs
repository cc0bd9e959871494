/*
 * Shows one person in the list as name and age labels and, when tapped, asks the owning list panel
 * to open that person's profile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>人の一覧のセル: 名前と年齢、触るとプロフィール</summary>
public partial class HumanListCell : AbstractListCell
{
    public UILabel NameLabel;
    public UILabel AgeLabel;

    protected HumanListPanel parentPanel;
    protected HumanData human;

    /// <summary>
    /// Must run before OnClick, which relies on the panel and person stored here.
    /// </summary>
    public virtual void Initialize(HumanListPanel parentPanel, HumanData human)
    {
        this.parentPanel = parentPanel;
        this.human = human;
        NameLabel = AddLabel(transform, "NameLabel", human.AutoName);
        AgeLabel = AddLabel(transform, "AgeLabel", human.Age.ToString());
    }

    public override void OnClick()
    {
        parentPanel.openProfilePanel(human);
    }
}
