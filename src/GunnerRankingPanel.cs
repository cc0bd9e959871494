using System.Collections.Generic;
using UnityEngine;

public class GunnerRankingPanel : AbstractListPanel
{
	public enum Mode
	{
		Explore,
		Applicant
	}

	public UIButton HelpButton;

	private List<HumanData> humans;

	private void Start()
	{
		this.playSE("se_winopen");
	}

	/// <summary>
	/// The pause starts before the mode check, so an unknown mode returns still paused.
	/// </summary>
	public void Initialize(Mode mode)
	{
		WorldData.PauseAllAnimals(WorldData.PauseMode.Ranking);
		string text = null;
		List<HumanData> list = null;
		if (mode == Mode.Explore)
		{
			list = WorldData.Companys.Gunners.CurrentMembers;
			text = SystemTextExt.GetText(SystemText.GunnerExploreRanking);
		}
		else
		{
			if (mode != Mode.Applicant)
			{
				return;
			}
			list = WorldData.Companys.Gunners.GetCandidateList;
			text = SystemTextExt.GetText(SystemText.GunnerApplicantRanking);
		}
		if (list != null)
		{
			// Sorted descending by yearly explore point; rank ties below compare the local explore
			// point.
			this.humans = WorldData.SortHuman(WorldData.SortType.ExplorePointYearDescendingOrder, list);
		}
		else
		{
			this.humans = null;
		}
		if ((UnityEngine.Object)this.HelpButton != (UnityEngine.Object)null)
		{
			// Help is offered only in the Applicant ranking.
			this.HelpButton.gameObject.SetActive(mode == Mode.Applicant);
		}
		this.addCommonParts(text);
		this.setNoCellLabelText(SystemTextExt.GetText(SystemText.RankingNoCell));
		base.initialize();
		this.createCellList();
	}

	protected override void createCellList()
	{
		if (this.humans != null && this.humans.Count > 0)
		{
			int num = 1;
			int num2 = 0;
			while (num2 < this.humans.Count)
			{
				HumanData humanData = this.humans[num2];
				GameObject gameObject = this.createCell();
				if ((UnityEngine.Object)gameObject != (UnityEngine.Object)null)
				{
					int explorePointLocal = humanData.ExplorePointLocal;
					// Competition ranking: a cell keeps the previous rank on equal points and
					// jumps to its position plus one when lower, e.g. points 50, 50, 30 give ranks
					// 1, 1, 3.
					int num3 = (num2 > 0) ? this.humans[num2 - 1].ExplorePointLocal : 0;
					if (explorePointLocal < num3)
					{
						num = num2 + 1;
					}
					GunnerRankingCell component = gameObject.GetComponent<GunnerRankingCell>();
					if ((UnityEngine.Object)component != (UnityEngine.Object)null)
					{
						component.Initialize(this, humanData, num);
					}
				}
				num2++;
			}
		}
		this.updateNoCellLabel();
	}

	public void HelpButtonClick()
	{
		this.playSE("se_ok");
		Root.AddAlertPanel(AbstractRoot.AlertType.Normal, SystemTextExt.GetText(SystemText.GunnerRankingHelpMessage), new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Close), base.gameObject, "alertCloseButtonClick", true, AtlasImage.button_foot_green), SystemTextExt.GetText(SystemText.GunnerRankingHelpTitle), true);
	}

	public void OpenProfilePanel(HumanData data)
	{
		this.playSE("se_ok");
		base.openProfilePanel(data);
	}

	public override void Close()
	{
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Ranking);
		base.Close();
	}
}
