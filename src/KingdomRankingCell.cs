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

	/// <summary>
	/// Caption and number rows depend on the parent's current tab, so the parent must set the tab
	/// before cells are initialised.
	/// </summary>
	public void Initialize(KingdomRankingPanel parentPanel, HumanData humanData, int unit1Num, int unit2Num, int rank)
	{
		if (humanData != null)
		{
			this.parentPanel = parentPanel;
			this.humanData = humanData;
			// The player's own row is tinted so it stands out; others are reset to white because
			// cells are reused.
			if (humanData.IsPlayer)
			{
				NGUIUtility.UIButtonChangeColor(base.gameObject, AbstractRoot.SelectedCellColor);
			}
			else
			{
				NGUIUtility.UIButtonChangeColor(base.gameObject, UnityEngine.Color.white);
			}
			if ((UnityEngine.Object)this.RankLabel != (UnityEngine.Object)null)
			{
				this.RankLabel.text = string.Format(SystemTextExt.GetText(SystemText.RankFormat), rank);
			}
			if ((UnityEngine.Object)this.NameLabel != (UnityEngine.Object)null)
			{
				this.NameLabel.text = humanData.AutoNameLong;
			}
			// Unit 1 is the total value, with the Earnings caption on the Money tab.
			string text = null;
			switch (this.parentPanel.CurrentTab)
			{
			case KingdomRankingPanel.Tab.Money:
				text = SystemTextExt.GetText(SystemText.Earnings);
				break;
			case KingdomRankingPanel.Tab.JobPoint:
				text = SystemTextExt.GetText(SystemText.PointTotal) + SystemTextExt.GetText(SystemText.JobPoint);
				break;
			case KingdomRankingPanel.Tab.ExplorePoint:
				text = SystemTextExt.GetText(SystemText.PointTotal) + SystemTextExt.GetText(SystemText.ExplorePoint);
				break;
			case KingdomRankingPanel.Tab.SchoolPoint:
				text = SystemTextExt.GetText(SystemText.PointTotal) + SystemTextExt.GetText(SystemText.SchoolPoint);
				break;
			}
			if ((UnityEngine.Object)this.Unit1Object != (UnityEngine.Object)null)
			{
				// Hidden when the tab matches no case, e.g. Tab.None.
				this.Unit1Object.SetActive(text != null);
			}
			if ((UnityEngine.Object)this.Unit1NameLabel != (UnityEngine.Object)null)
			{
				this.Unit1NameLabel.text = text;
			}
			if ((UnityEngine.Object)this.Unit1NumLabel != (UnityEngine.Object)null)
			{
				this.Unit1NumLabel.text = unit1Num.ToString("N0");
			}
			// Unit 2 is the local value; the Money tab has none, so its row is hidden.
			string text2 = null;
			switch (this.parentPanel.CurrentTab)
			{
			case KingdomRankingPanel.Tab.Money:
				break;
			case KingdomRankingPanel.Tab.JobPoint:
				text2 = SystemTextExt.GetText(SystemText.PointLocal) + SystemTextExt.GetText(SystemText.JobPoint);
				break;
			case KingdomRankingPanel.Tab.ExplorePoint:
				text2 = SystemTextExt.GetText(SystemText.PointLocal) + SystemTextExt.GetText(SystemText.ExplorePoint);
				break;
			case KingdomRankingPanel.Tab.SchoolPoint:
				text2 = SystemTextExt.GetText(SystemText.PointLocal) + SystemTextExt.GetText(SystemText.SchoolPoint);
				break;
			}
			if ((UnityEngine.Object)this.Unit2Object != (UnityEngine.Object)null)
			{
				this.Unit2Object.SetActive(text2 != null);
			}
			if ((UnityEngine.Object)this.Unit2NameLabel != (UnityEngine.Object)null)
			{
				this.Unit2NameLabel.text = text2;
			}
			if ((UnityEngine.Object)this.Unit2NumLabel != (UnityEngine.Object)null)
			{
				if (this.parentPanel.CurrentTab == KingdomRankingPanel.Tab.Money)
				{
					this.Unit2NumLabel.text = null;
				}
				else
				{
					this.Unit2NumLabel.text = unit2Num.ToString("N0");
				}
			}
		}
	}

	/// <summary>
	/// Empty on purpose: ranking rows take no click action.
	/// </summary>
	public override void OnClick()
	{
	}
}
