/*
 * One combo slot button. Initialize creates the UIButton and empties the slot, and the battle
 * panel fills it through SetSkill with a skill and its position in the combo. Clicking an enabled,
 * filled slot asks the panel to remove the combo entry at the stored index. Initialize must run
 * first, because button is null until then and IsEnabled, SetSkill and Reset all use it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>コンボ枠のボタン: 入ったスキルを表示し、押すとコンボから外す</summary>
public partial class BattleComboSkillButton : MonoBehaviour
{
    private BattlePanel battlePanel;
    private SkillData skill = SkillData.None;
    private int index;
    private UIButton button;

    public SkillData Skill
    {
        get { return skill; }
    }

    public int Index
    {
        get { return index; }
    }

    public bool IsEnabled
    {
        get { return button.isEnabled; }
        set { button.isEnabled = value; }
    }

    public void Initialize(BattlePanel battlePanel)
    {
        this.battlePanel = battlePanel;
        button = AbstractWidget.AddButton(transform.parent, gameObject.name, "", null, null);
        Reset();
    }

    public void SetSkill(SkillData skill, int index)
    {
        this.skill = skill;
        this.index = index;
        button.GetComponent<UILabel>().text = skill.Name;
    }

    /// <summary>
    /// Clears the skill but keeps the old index; OnClick ignores the index because the skill no
    /// longer exists.
    /// </summary>
    public void Reset()
    {
        skill = SkillData.None;
        button.GetComponent<UILabel>().text = "-";
    }

    public void OnClick()
    {
        if (IsEnabled && skill.IsExist)
        {
            battlePanel.RemoveComboSkillMenu(index);
        }
    }
}
