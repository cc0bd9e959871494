/*
 * Lets the player propose one policy from the current one and the saved alternatives. Initialize
 * closes straight away when the current policy is Unknown; otherwise it pauses animals, shows the
 * discussion message and lists the current policy first, then the others in saved order. Choosing
 * a cell opens a confirmation whose Proposal button applies the choice and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PolicySelectPanel : AbstractListPanel
{
	public UILabel MessageLabel;

	private ParliamentaryData.Policy currentPolicy;

	private List<ParliamentaryData.Policy> otherPolicys;

	private ParliamentaryData.Policy selectPolicy;

	public ParliamentaryData.Policy CurrentPolicy => this.currentPolicy;

	public void Initialize(AbstractPanel.CloseDelegate closeDelegate)
	{
		this.closeDelegate = closeDelegate;
		ParliamentaryData.Policy currentPolicy = WorldData.SaveData.CurrentPolicy;
		// With an Unknown policy there is nothing to choose, so the panel closes without building
		// cells.
		if (currentPolicy != ParliamentaryData.Policy.Unknown)
		{
			WorldData.PauseAllAnimals(WorldData.PauseMode.Etc);
			this.currentPolicy = currentPolicy;
			this.otherPolicys = WorldData.SaveData.OtherPolicys;
			if (MessageLabel != null)
			{
				MessageLabel.text = string.Format(SystemTextExt.GetText(SystemText.PolicySelectMessage), WorldData.SaveData.DiscussionTitle, WorldData.SaveData.Policy2String(currentPolicy));
			}
			this.addCommonParts(SystemTextExt.GetText(SystemText.PolicySelectTitle));
			base.initialize();
			this.createCellList();
		}
		else
		{
			this.Close();
		}
	}

	protected override void createCellList()
	{
		createCell(currentPolicy);
		using (List<ParliamentaryData.Policy>.Enumerator enumerator = otherPolicys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				createCell(enumerator.Current);
			}
		}
	}

	private void createCell(ParliamentaryData.Policy policy)
	{
		GameObject cellObject = createCell();
		if (cellObject != null)
		{
			PolicySelectCell cell = cellObject.GetComponent<PolicySelectCell>();
			if (cell != null)
			{
				cell.Initialize(this, policy);
			}
		}
	}

	public void SelectCell(PolicySelectCell cell)
	{
		this.selectPolicy = cell.Policy;
		// The message reuses the cell's own status and policy label texts, so it matches what the
		// row shows.
		string message = string.Format(SystemTextExt.GetText(SystemText.PolicyProposal), cell.StatusLabel.text, cell.PolicyLabel.text);
		// Back and Proposal call alertCloseButtonClick and proposalButtonClick by name on this
		// panel.
		Root.AddAlertPanel(AbstractRoot.AlertType.Normal, message, new AlertPanel.ButtonParam[] { new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Back), base.gameObject, "alertCloseButtonClick", true, AtlasImage.button_foot_green), new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Proposal), base.gameObject, "proposalButtonClick", true, AtlasImage.button_foot_green) }, (string)null, true);
	}

	private void proposalButtonClick()
	{
		this.playSE("se_ok");
		// selectPolicy holds the value stored by the latest SelectCell call.
		WorldData.SaveData.SelectPolicy(WorldData.PlayerData, this.selectPolicy);
		this.Close();
	}

	public override void Close()
	{
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Etc);
		base.Close();
	}
}
