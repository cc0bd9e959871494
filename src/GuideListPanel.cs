/*
 * Builds the guide list from the master guide books, one GuideListCell per book in ascending id
 * order, and opens a GuidePanel for the book a finished cell reports. A panel is opened only while
 * guidePanel is null, so selecting again while one is open does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideListPanel : AbstractListPanel
{
	private GuidePanel guidePanel;

	public void Initialize ()
	{
		addCommonParts(SystemTextExt.GetText(SystemText.TitleGuideList), true, true);

		base.initialize();

		createCellList();
	}
	
	protected override void createCellList()
	{
		List<MasterGuideBook> books = Master.GuideBook;

		if (books != null)
		{
			// Sorts Master.GuideBook itself in place. The id difference gives the right order
			// only while the ids are close together.
			books.Sort((x, y) => x.Id - y.Id);

			foreach (MasterGuideBook book in books)
			{
				GameObject cellObject = createCell();
				if (cellObject != null)
				{
					GuideListCell cell = cellObject.GetComponent<GuideListCell>();
					if (cell != null)
					{
						// A cell object without a GuideListCell component is left in the list
						// uninitialized.
						cell.Initialize(this, book);
					}
				}
			}
		}
	}
	

	public void SelectCell(GuideListCell cell)
	{
		if (guidePanel == null)
		{
			GameObject panelObject = Root.AddGuidePanel(cell.GuideBook.GuideId, null);
			if (panelObject != null)
			{
				guidePanel = panelObject.GetComponent<GuidePanel>();

				// Keeps the mask's color and changes only its alpha, to 0.8.
				Color maskColliderColor = guidePanel.GetMaskColliderColor();
				maskColliderColor.a = 0.8f;
				guidePanel.SetMaskColliderColor(maskColliderColor);
			}
		}
	}
}
