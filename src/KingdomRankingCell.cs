/*
 * One row of the kingdom ranking, showing a rank, a long name and up to two labelled numbers whose
 * captions depend on the parent panel's current tab. The player's own row gets the selected-cell
 * colour and every other row is set to white, which matters because the panel reuses cells across
 * tabs. Initialize does nothing for a null person, and clicks are ignored.
 */
using UnityEngine;

public class KingdomRankingCell : AbstractListCell
{
	public UILabel RankLabel;

	public UILabel NameLabel;

	public GameObject Unit1Object;

	public UILabel Unit1NameLabel;

	public UILabel Unit1NumLabel;

	public GameObject Unit2Object;

	public UILabel Unit2NameLabel;

	public UILabel Unit2NumLabel;

	private KingdomRankingPanel parentPanel;

	private HumanData humanData;

	public HumanData HumanData => this.humanData;

	public void Initialize(KingdomRankingPanel parentPanel, HumanData humanData, int unit1Num, int unit2Num, int rank)
	{
		if (humanData != null)
		{
			this.parentPanel = parentPanel;
			this.humanData = humanData;
			if (humanData.IsPlayer)
			{
				NGUIUtility.UIButtonChangeColor(base.gameObject, AbstractRoot.SelectedCellColor);
			}
			else
			{
				NGUIUtility.UIButtonChangeColor(base.gameObject, UnityEngine.Color.white);
			}
			if (RankLabel != null)
			{
				RankLabel.text = string.Format(SystemTextExt.GetText(SystemText.RankFormat), rank);
			}
			if (NameLabel != null)
			{
				NameLabel.text = humanData.AutoNameLong;
			}
			string unit1Caption = null;
			// Money shows earnings and the point tabs show a total caption; any other tab, such as
			// None, leaves the caption null and hides Unit1Object.
			switch (parentPanel.CurrentTab)
			{
			case KingdomRankingPanel.Tab.Money:
				unit1Caption = SystemTextExt.GetText(SystemText.Earnings);
				break;
			case KingdomRankingPanel.Tab.JobPoint:
				unit1Caption = SystemTextExt.GetText(SystemText.PointTotal) + SystemTextExt.GetText(SystemText.JobPoint);
				break;
			case KingdomRankingPanel.Tab.ExplorePoint:
				unit1Caption = SystemTextExt.GetText(SystemText.PointTotal) + SystemTextExt.GetText(SystemText.ExplorePoint);
				break;
			case KingdomRankingPanel.Tab.SchoolPoint:
				unit1Caption = SystemTextExt.GetText(SystemText.PointTotal) + SystemTextExt.GetText(SystemText.SchoolPoint);
				break;
			}
			if (Unit1Object != null)
			{
				Unit1Object.SetActive(unit1Caption != null);
			}
			if (Unit1NameLabel != null)
			{
				Unit1NameLabel.text = unit1Caption;
			}
			if (Unit1NumLabel != null)
			{
				// N0 groups thousands per the current culture with no decimals, e.g. 1234567
				// becomes 1,234,567 in an English culture.
				Unit1NumLabel.text = unit1Num.ToString("N0");
			}
			string unit2Caption = null;
			// Money has no second value, so its caption stays null and Unit2Object is hidden.
			switch (parentPanel.CurrentTab)
			{
			case KingdomRankingPanel.Tab.Money:
				break;
			case KingdomRankingPanel.Tab.JobPoint:
				unit2Caption = SystemTextExt.GetText(SystemText.PointLocal) + SystemTextExt.GetText(SystemText.JobPoint);
				break;
			case KingdomRankingPanel.Tab.ExplorePoint:
				unit2Caption = SystemTextExt.GetText(SystemText.PointLocal) + SystemTextExt.GetText(SystemText.ExplorePoint);
				break;
			case KingdomRankingPanel.Tab.SchoolPoint:
				unit2Caption = SystemTextExt.GetText(SystemText.PointLocal) + SystemTextExt.GetText(SystemText.SchoolPoint);
				break;
			}
			if (Unit2Object != null)
			{
				Unit2Object.SetActive(unit2Caption != null);
			}
			if (Unit2NameLabel != null)
			{
				Unit2NameLabel.text = unit2Caption;
			}
			if (Unit2NumLabel != null)
			{
				// The number is cleared on Money so a reused cell does not keep a value from a
				// point tab.
				if (parentPanel.CurrentTab == KingdomRankingPanel.Tab.Money)
				{
					Unit2NumLabel.text = null;
				}
				else
				{
					Unit2NumLabel.text = unit2Num.ToString("N0");
				}
			}
		}
	}

	public override void OnClick()
	{
	}
}
