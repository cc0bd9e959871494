/*
 * Holds one SkillChangePanel per weapon attribute except None, stacked at fixed positions, and
 * moves them together when one opens its skill list. The opening panel moves to the top row's y
 * and the others below the screen; closing returns each to the position it recorded in Start.
 */
using System.Collections.Generic;

using UnityEngine;

public class SkillSetPanel : AbstractPanel
{
	private List<SkillChangePanel> panels;
	
	public static Vector3 GetPosition(WeaponAttribute attribute)
	{
		switch(attribute)
		{
		// Fixed rows from top to bottom; any other attribute gets the origin.
		case WeaponAttribute.Slash: return new Vector3(0, 346, 0);
		case WeaponAttribute.Blow: return new Vector3(0, 10, 0);
		case WeaponAttribute.Shoot: return new Vector3(0, -326, 0);
		}
		return Vector3.zero;
	}

	public void Initialize(CloseDelegate closeDelegate = null)
	{
		addCommonParts(SystemTextExt.GetText(SystemText.SkillSet), true, true);

		base.initialize();

		panels = new List<SkillChangePanel>();

		this.closeDelegate = closeDelegate;

		foreach (WeaponAttribute attribute in WeaponAttributeExt.Attributes)
		{
			if (attribute == WeaponAttribute.None)
				continue;

			GameObject panelObject = Root.AddSkillChangePanel(attribute);
			if (panelObject != null)
			{
				panelObject.transform.parent = transform;
				panelObject.transform.localPosition = GetPosition(attribute);
				// The panel is placed before its Start runs, so it records this row as its default
				// position.
				panels.Add(panelObject.GetComponent<SkillChangePanel>());
			}
		}

	}
	
	// どのSkillの画面が開いたかを判定してパネルの位置を移動させます
	public void OpenSkillChangePanel(SkillChangePanel openPanel)
	{
		foreach (SkillChangePanel panel in panels)
		{
			if (panel == openPanel)
				panel.ListOpenAnimation(true);
			else
				panel.ListOpenAnimation(false);
		}
	}

    public void CloseSkillChangePanel()
	{
		foreach(SkillChangePanel panel in panels)
		{
			panel.ListCloseAnimation();
		}
	}
}
