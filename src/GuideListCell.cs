using UnityEngine;

public class GuideListCell : AbstractListCell
{
	public UILabel TitleLabel;
	private GuideListPanel parentPanel;
	private MasterGuideBook guideBook;
	public MasterGuideBook GuideBook { get { return guideBook; } }
	
	private bool isFinished;
	/// <summary>
	/// A page counts as finished when each condition is zero (none needed) or is met.
	/// </summary>
	public void Initialize(GuideListPanel parentPanel, MasterGuideBook gb)
	{
		this.parentPanel = parentPanel;
		guideBook = gb;

		isFinished =
			(gb.FinishedAchievement == 0u || WorldData.Achievement.IsCompleted(gb.FinishedAchievement)) &&
			(gb.FinishedQuestId == 0u || WorldData.PlayerData.IsCompletedQuest(gb.FinishedQuestId));

		if(TitleLabel != null)
		{
			TitleLabel.text = isFinished ? gb.Title : SystemTextExt.GetText(SystemText.AchievementNotComplete);
		}
	}

	/// <summary>
	/// Locked pages ignore clicks.
	/// </summary>
	public override void OnClick()
	{
		if (isFinished)
		{
			base.OnClick();
			parentPanel.SelectCell(this);
		}
	}
}
