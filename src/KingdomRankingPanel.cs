using System;
using System.Collections.Generic;
using UnityEngine;

public class KingdomRankingPanel : AbstractListPanel
{
	/// <summary>
	/// Order matters: toggle index is the enum value minus one, so None must stay zero and tab
	/// buttons map Money to 0.
	/// </summary>
	public enum Tab
	{
		None,
		Money,
		JobPoint,
		SchoolPoint,
		ExplorePoint
	}

	public UILabel MessageLabel;

	private List<HumanData> allHumans;

	private KingdomRankingCell playerCell;

	private Tab currentTab;

	public void Initialize(Tab tab)
	{
		this.addCommonParts(SystemTextExt.GetText(SystemText.TitleKingdomRanking));
		base.initialize();
		WorldData.PauseAllAnimals(WorldData.PauseMode.Ranking);
		// Copied so sorting and removing PvP enemies don't alter the shared list.
		this.allHumans = new List<HumanData>(WorldData.Companys.ListHumans);
		this.allHumans.RemoveAll((HumanData r) => r.IsEnemyPvP);
		// Sets the tab without refreshing, since cells are built after the short delay.
		this.changeTab(tab, false);
		base.addNowLoadingPanel();
		// Cells are built a tenth of a second later behind the loading panel, so the screen
		// appears first.
		this.Invoke("initializeDelay", 0.1f);
	}

	private void initializeDelay()
	{
		this.createCellList();
		this.refleshScrollView();
		base.removeNowLoadingPanel();
	}

	public override void Close()
	{
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Ranking);
		base.Close();
	}

	private int getUnit1Value(HumanData humanData)
	{
		switch (this.currentTab)
		{
		case Tab.Money:
			return humanData.Money;
		case Tab.JobPoint:
			return humanData.JobPointTotal;
		case Tab.ExplorePoint:
			return humanData.ExplorePointTotal;
		case Tab.SchoolPoint:
			return humanData.SchoolPointTotal;
		default:
			return 0;
		}
	}

	private int getUnit2Value(HumanData humanData)
	{
		switch (this.currentTab)
		{
		case Tab.JobPoint:
			return humanData.JobPointLocal;
		case Tab.ExplorePoint:
			return humanData.ExplorePointLocal;
		case Tab.SchoolPoint:
			return humanData.SchoolPointLocal;
		default:
			return 0;
		}
	}

	private int sortFunc(HumanData a, HumanData b)
	{
		// Descending by total, then by local value; subtraction can overflow for values far apart
		// in sign.
		int num = this.getUnit1Value(b) - this.getUnit1Value(a);
		if (num == 0)
		{
			num = this.getUnit2Value(b) - this.getUnit2Value(a);
		}
		return num;
	}

	protected override void createCellList()
	{
		this.allHumans.Sort((HumanData a, HumanData b) => this.sortFunc(a, b));
		int num = 1;
		int num2 = 0;
		this.playerCell = null;
		int num3 = 0;
		// Job points rank adults only and school points rank only non-adults; skipped people take
		// no rank position.
		for (int i = 0; i < this.allHumans.Count; i++)
		{
			HumanData humanData = this.allHumans[i];
			if (humanData != null)
			{
				switch (this.currentTab)
				{
				case Tab.JobPoint:
					if (!humanData.IsAdult)
					{
						continue;
					}
					break;
				case Tab.SchoolPoint:
					if (humanData.IsAdult)
					{
						continue;
					}
					break;
				}
				int unit1Value = this.getUnit1Value(humanData);
				int unit2Value = this.getUnit2Value(humanData);
				// Competition ranking by unit 1 only: equal totals share a rank even when the
				// local value differs, e.g. 900, 900, 500 give 1, 1, 3.
				if (unit1Value < num2)
				{
					num = num3 + 1;
				}
				num2 = unit1Value;
				// Existing cells are reused by index; surplus ones are removed after the loop.
				GameObject gameObject = this.getCell(num3);
				if ((UnityEngine.Object)gameObject == (UnityEngine.Object)null)
				{
					gameObject = this.createCell();
				}
				if ((UnityEngine.Object)gameObject != (UnityEngine.Object)null)
				{
					KingdomRankingCell component = gameObject.GetComponent<KingdomRankingCell>();
					if ((UnityEngine.Object)component != (UnityEngine.Object)null)
					{
						component.Initialize(this, humanData, unit1Value, unit2Value, num);
						if (component.HumanData.IsPlayer)
						{
							this.playerCell = component;
						}
					}
				}
				num3++;
			}
		}
		this.removeOverCells(num3);
	}

	protected override void resetScrollViewPosition()
	{
		base.resetScrollViewPosition();
		if ((UnityEngine.Object)this.ScrollView != (UnityEngine.Object)null)
		{
			if ((UnityEngine.Object)this.playerCell != (UnityEngine.Object)null)
			{
				this.scrollViewMoveMyself();
			}
			else
			{
				this.scrollViewMoveTop();
			}
		}
	}

	private void scrollViewMoveTop()
	{
		this.ScrollView.ResetPosition();
		this.ScrollView.UpdateScrollbars();
	}

	private void scrollViewMoveMyself()
	{
		if ((UnityEngine.Object)this.playerCell != (UnityEngine.Object)null)
		{
			this.ScrollView.ResetPosition();
			// Scrolls by the negated local y of the player's cell so that row comes into view.
			Vector3 vector = new Vector3(0f, -this.playerCell.transform.localPosition.y, 0f);
			this.ScrollView.MoveRelative(vector);
			this.ScrollView.UpdatePosition();
		}
	}

	public void TopButtonClick()
	{
		this.playSE("se_ok");
		this.scrollViewMoveTop();
	}

	public void MyselfButtonClick()
	{
		this.playSE("se_ok");
		this.scrollViewMoveMyself();
	}

	public Tab CurrentTab => this.currentTab;

	public void Tab1ButtonClick()
	{
		this.changeTab(Tab.Money);
	}

	public void Tab2ButtonClick()
	{
		this.changeTab(Tab.JobPoint);
	}

	public void Tab3ButtonClick()
	{
		this.changeTab(Tab.SchoolPoint);
	}

	public void Tab4ButtonClick()
	{
		this.changeTab(Tab.ExplorePoint);
	}

	private void changeTab(Tab tab, bool isReflesh = true)
	{
		// Reselecting the active tab does nothing, not even the sound.
		if (tab != this.currentTab)
		{
			this.currentTab = tab;
			this.toggleController.SetActiveToggle((int)tab - 1);
			if ((UnityEngine.Object)this.MessageLabel != (UnityEngine.Object)null)
			{
				switch (tab)
				{
				case Tab.Money:
					this.MessageLabel.text = SystemTextExt.GetText(SystemText.KingdomRankingMoney);
					break;
				case Tab.JobPoint:
					this.MessageLabel.text = SystemTextExt.GetText(SystemText.KingdomRankingJobPoint);
					break;
				case Tab.ExplorePoint:
					this.MessageLabel.text = SystemTextExt.GetText(SystemText.KingdomRankingExplorePoint);
					break;
				case Tab.SchoolPoint:
					this.MessageLabel.text = SystemTextExt.GetText(SystemText.KingdomRankingSchoolPoint);
					break;
				}
			}
			if (isReflesh)
			{
				this.refleshCellList();
			}
			this.playSE("se_tab");
		}
	}
}
