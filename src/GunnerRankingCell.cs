/*
 * One row of the gunner ranking: Initialize writes the given rank, the person's long name and
 * local explore points, skipping all of it when data is null, and a click asks the panel to open
 * that person's profile.
 */
using UnityEngine;

public class GunnerRankingCell : MonoBehaviour
{
	public UILabel RankLabel;

	public UILabel NameLabel;

	public UILabel PointLabel;

	private GunnerRankingPanel parentPanel;

	private HumanData data;

	public void Initialize(GunnerRankingPanel parentPanel, HumanData data, int rank)
	{
		if (data != null)
		{
			this.parentPanel = parentPanel;
			this.data = data;
			if (this.RankLabel != null)
			{
				this.RankLabel.text = string.Format(SystemTextExt.GetText(SystemText.RankFormat), rank);
			}
			if (this.NameLabel != null)
			{
				this.NameLabel.text = data.AutoNameLong;
			}
			if (this.PointLabel != null)
			{
				this.PointLabel.text = string.Format(SystemTextExt.GetText(SystemText.PointFormat), data.ExplorePointLocal);
			}
		}
	}

	public void OnClick()
	{
		this.parentPanel.OpenProfilePanel(this.data);
	}
}
