/*
 * Ranks gunners by explore points, drawing either current members or applicants. Initialize pauses
 * animals for ranking, sorts the chosen people by yearly explore points in descending order, shows
 * the help button only for applicants and builds one cell per person. Cells call back into
 * OpenProfilePanel, and Close resumes animals.
 */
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

	public void Initialize(Mode mode)
	{
		WorldData.PauseAllAnimals(WorldData.PauseMode.Ranking);
		string title = null;
		List<HumanData> members = null;
		if (mode == Mode.Explore)
		{
			members = WorldData.Companys.Gunners.CurrentMembers;
			title = SystemTextExt.GetText(SystemText.GunnerExploreRanking);
		}
		else
		{
			if (mode != Mode.Applicant)
			{
				return;
			}
			members = WorldData.Companys.Gunners.GetCandidateList;
			title = SystemTextExt.GetText(SystemText.GunnerApplicantRanking);
		}
		// A null list leaves humans null, and createCellList then builds no cells and updates the
		// no-cell label.
		if (members != null)
		{
			this.humans = WorldData.SortHuman(WorldData.SortType.ExplorePointYearDescendingOrder, members);
		}
		else
		{
			this.humans = null;
		}
		if (this.HelpButton != null)
		{
			this.HelpButton.gameObject.SetActive(mode == Mode.Applicant);
		}
		this.addCommonParts(title);
		this.setNoCellLabelText(SystemTextExt.GetText(SystemText.RankingNoCell));
		base.initialize();
		this.createCellList();
	}

	protected override void createCellList()
	{
		if (this.humans != null && this.humans.Count > 0)
		{
			int rank = 1;
			int index = 0;
			while (index < this.humans.Count)
			{
				HumanData human = this.humans[index];
				GameObject cellObject = this.createCell();
				if (cellObject != null)
				{
					int explorePointLocal = human.ExplorePointLocal;
					// Ties share a rank: the rank jumps to the row's position only when its points
					// drop below the previous row's, so points 50, 50, 40 give ranks 1, 1, 3.
					int previousPoint = (index > 0) ? this.humans[index - 1].ExplorePointLocal : 0;
					if (explorePointLocal < previousPoint)
					{
						rank = index + 1;
					}
					GunnerRankingCell cell = cellObject.GetComponent<GunnerRankingCell>();
					if (cell != null)
					{
						cell.Initialize(this, human, rank);
					}
				}
				index++;
			}
		}
		this.updateNoCellLabel();
	}

	public void HelpButtonClick()
	{
		this.playSE("se_ok");
		// The Close button calls alertCloseButtonClick by name on this panel.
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
