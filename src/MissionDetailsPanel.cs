/*
 * Shows one quest's details with two actions: reporting the quest, which completes it and opens
 * the report panel, or moving to the quest giver. Initialize must run first, because both click
 * handlers use the drawer and quest it stores.
 */
using System;
using UnityEngine;

/// <summary>クエストの詳細: 報告（依頼主のいないクエスト）と、依頼主のところへ行く</summary>
[RequireComponent(typeof(QuestInfoDrawer))]
public class MissionDetailsPanel : AbstractPanel
{
    private QuestData.Current quest;
    private Action reportFinished;
    private Action startAutoMove;
    private QuestInfoDrawer drawer;

    public void Initialize(QuestData.Current quest, Action reportFinished, Action startAutoMove)
    {
        this.quest = quest;
        this.reportFinished = reportFinished;
        this.startAutoMove = startAutoMove;
        drawer = GetComponent<QuestInfoDrawer>();
        drawer.Initialize(playerData, quest);
        initialize();
        AddButton(transform, "ReportButton", "Report", this, "ReportButtonClick").isEnabled = drawer.IsEnableButtonReport;
    }

    /// <summary>報告: 完了させて報告パネルを出す</summary>
    public void ReportButtonClick()
    {
        // Checked again in the handler, so a click while reporting is not allowed does nothing.
        if (drawer.IsEnableButtonReport)
        {
            playSE("se_ok");
            playerData.ExecCompleteQuest(quest.QuestID);
            Close();
            Root.AddMissionReportPanel(quest, reportFinished);
        }
    }

    /// <summary>依頼主のところへ自動で移動する</summary>
    public void GoButtonClick()
    {
        // Acts only when the go button is shown and StartAutoMove succeeds. It moves to the owner
        // when there is one and to the drawer's area otherwise; on failure the panel stays open
        // and the callback is not called.
        if (drawer.GoButton.gameObject.activeSelf && (quest.Owner != null ? playerData.StartAutoMove(quest.Owner) : playerData.StartAutoMove(drawer.Area)))
        {
            playSE("se_ok");
            Close();
            if (startAutoMove != null)
            {
                startAutoMove();
            }
        }
    }
}
