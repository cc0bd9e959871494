/*
 * Command button for one skill. Initialize binds the panel and the skill and creates a labelled
 * button, and an enabled click asks the panel to add that skill to the combo. Unlike the combo
 * slot, IsEnabled tolerates a missing button and reads as disabled before Initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>戦闘のスキルボタン: 押すとそのスキルをコンボに加える</summary>
public partial class BattleCommandSkillButton : MonoBehaviour
{
    private BattlePanel battlePanel;
    private SkillData skill = SkillData.None;
    private UIButton button;

    public SkillData Skill
    {
        get { return skill; }
    }

    public bool IsEnabled
    {
        get { return button != null && button.isEnabled; }
        set { if (button != null) button.isEnabled = value; }
    }

    public void Initialize(BattlePanel battlePanel, SkillData skill)
    {
        this.battlePanel = battlePanel;
        this.skill = skill;
        button = AbstractWidget.AddButton(transform.parent, gameObject.name, skill.Name, null, null);
        button.GetComponent<UILabel>().text = skill.Name;
    }

    public void OnClick()
    {
        if (IsEnabled)
        {
            battlePanel.AddComboSkillMenu(skill);
        }
    }
}
