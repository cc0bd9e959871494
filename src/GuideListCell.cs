/*
 * Shows one guide book as a list entry and reacts to clicks only once the book is finished;
 * GuideListPanel builds each cell through Initialize and is told of clicks through SelectCell.
 */
using UnityEngine;

public class GuideListCell : AbstractListCell
{
	public UILabel TitleLabel;
	private GuideListPanel parentPanel;
	private MasterGuideBook guideBook;
	public MasterGuideBook GuideBook { get { return guideBook; } }
	
	private bool isFinished;
	public void Initialize(GuideListPanel parentPanel, MasterGuideBook book)
	{
		this.parentPanel = parentPanel;
		guideBook = book;

		// A condition id of 0 means no condition, so a book with both ids 0 counts as finished at
		// once.
		isFinished =
			(book.FinishedAchievement == 0u || WorldData.Achievement.IsCompleted(book.FinishedAchievement)) &&
			(book.FinishedQuestId == 0u || WorldData.PlayerData.IsCompletedQuest(book.FinishedQuestId));

		if(TitleLabel != null)
		{
			TitleLabel.text = isFinished ? book.Title : SystemTextExt.GetText(SystemText.AchievementNotComplete);
		}
	}

	public override void OnClick()
	{
		if (isFinished)
		{
			base.OnClick();
			parentPanel.SelectCell(this);
		}
	}
}
