/*
 * Shows one equipped-skill slot inside SkillChangePanel. Initialize stores the parent and the
 * skill, fills in the slot number when unset, and redraws the cell. Reflesh shows the skill name,
 * or "-" when the slot is empty, and lights SelectedMark only on the parent's selected cell. A
 * click hands this cell to the parent's SelectCell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>装備スキルの枠: 枠のスキルを表示し、触ると選ぶ</summary>
public partial class SkillChangeCell : AbstractListCell
{
    /// <summary>この枠の番号（未設定なら親の枠一覧の順番から決める）</summary>
    public SkillSlot Slot;
    public UILabel NameLabel;
    public GameObject SelectedMark;

    private SkillChangePanel parentPanel;
    private SkillData skill = SkillData.None;

    public SkillData Skill
    {
        get { return skill; }
    }

    public bool IsSpSkill
    {
        get { return Slot == SkillSlot.SpSkill; }
    }

    public void Initialize(SkillChangePanel parentPanel, SkillData skill)
    {
        this.parentPanel = parentPanel;
        this.skill = skill;
        if (Slot == SkillSlot.None)
        {
            // Slot numbers follow list position: the cell at index 0 of EquippedCells gets
            // (SkillSlot)1. A cell not in the list gets IndexOf -1, so (SkillSlot)0.
            Slot = (SkillSlot)(parentPanel.EquippedCells.IndexOf(this) + 1);
        }
        Reflesh();
    }

    public void Reflesh()
    {
        NameLabel = AddLabel(transform, "NameLabel", skill.IsExist ? skill.Name : "-");
        if (SelectedMark != null)
        {
            SelectedMark.SetActive(parentPanel.SelectedEquippedCell == this);
        }
    }

    public override void OnClick()
    {
        base.OnClick();
        parentPanel.SelectCell(this);
    }
}
