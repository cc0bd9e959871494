/*
 * Chooses what a resident or a steward says, and a finished quest to report takes priority over a
 * new request. For a resident, the first ID from ScanNewQuest is the offer and the resident's
 * current quest is the report candidate. For a steward, the library or tavern quest is the report
 * candidate, and it is kept only when TestAchievementQuest passes. The chosen quest's title and
 * talk text are shown, and the Accept or Report button is enabled to match.
 */
using UnityEngine;

/// <summary>依頼人（住人）や支配人との会話: 新しい依頼を受ける、こなしたクエストを報告する</summary>
public class QuestTalkPanel : AbstractPanel
{
    private AnimalData owner;
    private MasterQuest newQuest;
    private MasterQuest reportQuest;

    public void Initialize(AnimalData owner)
    {
        this.owner = owner;
        // The owner is treated as either a human or a steward; when GetHuman is null, the steward
        // branch uses GetSteward.
        HumanData human = owner.GetHuman;
        StewardData steward = owner.GetSteward;
        uint newQuestId;
        if (human != null)
        {
            System.Collections.Generic.List<uint> list = playerData.ScanNewQuest(human);
            // A null or empty list means no new quest, which is carried as ID 0.
            newQuestId = list == null || list.Count == 0 ? 0U : list[0];
            reportQuest = playerData.GetCurrentHumanQuest(human);
        }
        else
        {
            newQuestId = playerData.ScanNewStewardQuest(steward);
            reportQuest = steward.Company == StewardData.Group.Library ? playerData.GetCurrentLibraryQuest() : playerData.GetCurrentTavernQuest();
            if (reportQuest != null && !playerData.TestAchievementQuest(reportQuest.QuestId, true))
            {
                reportQuest = null;
            }
        }
        newQuest = newQuestId == 0U ? null : Master.GetQuestRecord(newQuestId);
        // The talk text follows the same priority: report talk, then request talk, then none. When
        // the chosen text is null, the quest's own Message is shown instead.
        string talk = reportQuest != null ? (human != null ? playerData.GetQuestTalk(human) : playerData.GetQuestTalk(steward))
            : newQuest != null ? (human != null ? playerData.GetQuestRequest(human) : playerData.GetQuestRequest(steward)) : null;
        MasterQuest shown = reportQuest ?? newQuest;

        addCommonParts(owner.PlateName, true);
        AddLabel(transform, "QuestLabel", shown == null ? null : shown.Title);
        // With no quest, the talk label shows the None text and the quest label gets null.
        AddLabel(transform, "TalkLabel", shown == null ? SystemText.None.GetText() : ConvertMessage.Convert(talk ?? shown.Message, owner, playerData));
        // Accept is shown only when there is nothing to report, so a pending report hides any new
        // request.
        AddButton(transform, "AcceptButton", "Accept", this, "AcceptButtonClick").gameObject.SetActive(reportQuest == null && newQuest != null);
        AddButton(transform, "ReportButton", "Report", this, "ReportButtonClick").gameObject.SetActive(reportQuest != null);
        initialize();
        playSE("se_winopen");
    }

    /// <summary>依頼を受ける</summary>
    public void AcceptButtonClick()
    {
        // Rechecks the button's condition. The panel closes only when BeginQuest returns true;
        // otherwise it stays open.
        if (reportQuest == null && newQuest != null && playerData.BeginQuest(newQuest.QuestId, owner))
        {
            playSE("se_ok");
            Close();
        }
    }

    /// <summary>報告: 完了の演出のあと報酬を受けて報告パネルが出る</summary>
    public void ReportButtonClick()
    {
        if (reportQuest != null)
        {
            playSE("se_ok");
            // The panel closes before TalkMissionComplete runs, so the completion flow starts with
            // this panel already gone.
            Close();
            playerData.TalkMissionComplete(reportQuest);
        }
    }
}
