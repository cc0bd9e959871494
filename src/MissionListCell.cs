/*
 * Fills one quest list row with the title, days left and new mark, and passes clicks back to the
 * owning list panel; Initialize must set that panel before any click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>クエスト一覧のセル: 題名と残り日数、新着印</summary>
public partial class MissionListCell : AbstractListCell
{
    public UILabel TitleLabel;
    public UILabel LeftDayLabel;
    public GameObject NewMark;

    private MissionListPanel parentPanel;
    private QuestData.Current quest;

    public QuestData.Current Quest
    {
        get { return quest; }
    }

    public void Initialize(MissionListPanel parentPanel, QuestData.Current quest)
    {
        this.parentPanel = parentPanel;
        this.quest = quest;
        // A quest without master data gets a null title.
        TitleLabel = AddLabel(transform, "TitleLabel", quest.GetMaster == null ? null : quest.GetMaster.Title);
        // Quests with no time limit show "-" instead of a day count.
        LeftDayLabel = AddLabel(transform, "LeftDayLabel", quest.Unlimited ? "-" : quest.LeftDay.ToString());
        if (NewMark != null)
        {
            NewMark.SetActive(quest.IsNew);
        }
    }

    public override void OnClick()
    {
        base.OnClick();
        parentPanel.SelectCell(this);
    }
}
