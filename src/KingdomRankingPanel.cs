/*
 * Ranks every person who is not a PvP enemy by money or by job, school or explore points, switched
 * by four tab buttons. Initialize copies the person list, selects the tab without refreshing and
 * builds cells 0.1 seconds later behind a loading panel. createCellList sorts, filters by
 * adulthood, reuses cells and remembers the player's row for scrolling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KingdomRankingPanel : AbstractListPanel
{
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
		this.allHumans = new List<HumanData>(WorldData.Companys.ListHumans);
		// Sorting and removal act on this copy, so WorldData.Companys.ListHumans keeps its order
		// and contents.
		this.allHumans.RemoveAll((HumanData r) => r.IsEnemyPvP);
		this.changeTab(tab, false);
		base.addNowLoadingPanel();
		// Cell building is deferred through Invoke; initializeDelay builds the cells, refreshes
		// the scroll view and then removes the loading panel.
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

	/// <summary>
	/// Money has no secondary value, so it falls through to the default of 0.
	/// </summary>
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
		// Descending by the main value, with the local value breaking ties; e.g. totals 300 for a
		// and 500 for b give 200, placing b first.
		int order = getUnit1Value(b) - getUnit1Value(a);
		if (order == 0)
		{
			order = getUnit2Value(b) - getUnit2Value(a);
		}
		return order;
	}

	protected override void createCellList()
	{
		allHumans.Sort((HumanData a, HumanData b) => sortFunc(a, b));
		int rank = 1;
		// Ranks tie on the main value only: totals 500, 500, 300 give ranks 1, 1, 3 even when the
		// local values differ.
		int previousUnit1Value = 0;
		playerCell = null;
		int cellCount = 0;
		for (int i = 0; i < allHumans.Count; i++)
		{
			HumanData humanData = allHumans[i];
			if (humanData != null)
			{
				// The job tab lists only adults and the school tab only non-adults; skipped people
				// do not advance cellCount, so ranks count shown rows only.
				switch (currentTab)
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
				int unit1Value = getUnit1Value(humanData);
				int unit2Value = getUnit2Value(humanData);
				if (unit1Value < previousUnit1Value)
				{
					rank = cellCount + 1;
				}
				previousUnit1Value = unit1Value;
				// Existing cells are reused by index and new ones are created only past the end;
				// removeOverCells receives the number of filled cells.
				GameObject cellObject = getCell(cellCount);
				if (cellObject == null)
				{
					cellObject = createCell();
				}
				if (cellObject != null)
				{
					KingdomRankingCell cell = cellObject.GetComponent<KingdomRankingCell>();
					if (cell != null)
					{
						cell.Initialize(this, humanData, unit1Value, unit2Value, rank);
						if (cell.HumanData.IsPlayer)
						{
							playerCell = cell;
						}
					}
				}
				cellCount++;
			}
		}
		removeOverCells(cellCount);
	}

	protected override void resetScrollViewPosition()
	{
		base.resetScrollViewPosition();
		if (ScrollView != null)
		{
			// Falls back to the top when the player has no row on this tab, such as an adult
			// player on the school tab.
			if (playerCell != null)
			{
				scrollViewMoveMyself();
			}
			else
			{
				scrollViewMoveTop();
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
		if (playerCell != null)
		{
			ScrollView.ResetPosition();
			// From the reset position, the content shifts by the negated local y of the player's
			// cell.
			ScrollView.MoveRelative(new Vector3(0f, -playerCell.transform.localPosition.y, 0f));
			ScrollView.UpdatePosition();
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
		if (tab != currentTab)
		{
			currentTab = tab;
			// Toggle indices start at 0 for Money, so SchoolPoint maps to toggle 2 and
			// ExplorePoint to toggle 3, following the enum values rather than the declaration
			// order of the tab buttons.
			toggleController.SetActiveToggle((int)tab - 1);
			if (MessageLabel != null)
			{
				switch (tab)
				{
				case Tab.Money:
					MessageLabel.text = SystemTextExt.GetText(SystemText.KingdomRankingMoney);
					break;
				case Tab.JobPoint:
					MessageLabel.text = SystemTextExt.GetText(SystemText.KingdomRankingJobPoint);
					break;
				case Tab.ExplorePoint:
					MessageLabel.text = SystemTextExt.GetText(SystemText.KingdomRankingExplorePoint);
					break;
				case Tab.SchoolPoint:
					MessageLabel.text = SystemTextExt.GetText(SystemText.KingdomRankingSchoolPoint);
					break;
				}
			}
			if (isReflesh)
			{
				refleshCellList();
			}
			playSE("se_tab");
		}
	}
}
