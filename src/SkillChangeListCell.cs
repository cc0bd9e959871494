/*
 * Shows one owned skill in SkillChangeListPanel, by name or "-" when no skill is set. A click
 * hands the cell to the parent's SelectCell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>持っているスキルの一覧のセル</summary>
public partial class SkillChangeListCell : AbstractListCell
{
    public UILabel NameLabel;
    public GameObject SelectedMark;

    private SkillChangeListPanel parentPanel;
    private SkillData skill = SkillData.None;

    public SkillData Skill
    {
        get { return skill; }
    }

    public void Initialize(SkillChangeListPanel parentPanel, SkillData skill)
    {
        this.parentPanel = parentPanel;
        this.skill = skill;
        Reflesh();
    }

    public void Reflesh()
    {
        NameLabel = AddLabel(transform, "NameLabel", skill.IsExist ? skill.Name : "-");
        if (SelectedMark != null)
        {
            // Only the parent's currently selected cell shows the mark; a cell's mark changes only
            // when Reflesh runs on that cell again.
            SelectedMark.SetActive(parentPanel.SelectedListCell == this);
        }
    }

    public override void OnClick()
    {
        base.OnClick();
        parentPanel.SelectCell(this);
    }
}
