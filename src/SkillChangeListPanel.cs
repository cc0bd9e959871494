/*
 * Lists the skills one SkillChangePanel can put in its slots: an empty entry first, then the
 * player's skills of that panel's attribute or of no attribute, in the order picked in the sort
 * pull-down. Picking a cell asks the parent to swap it into the selected equipped slot. The
 * decision button checks the equipped set, writes each offered skill's slot back to User.Skill,
 * saves if anything changed and closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SkillChangeListPanel : AbstractListPanel
{
	private SkillChangePanel parentPanel;
	private SkillChangeListCell selectedListCell = null;

	public UIPopupList SortPullDown;
	private SortPullDownCategory sortPullDownValue = SortPullDownCategory.AttackDescending;
	private bool isFirstValueChangeSortPullDown = true;

	public void Initialize(SkillChangePanel parentPanel)
	{
		this.parentPanel = parentPanel;

		// The pull-down is filled and sortPullDownValue set before createCellList, because the
		// cell order depends on it.
		initializeSortPullDown();

		base.initialize();

		createCellList();
	}

	private WeaponAttribute attribute { get { return parentPanel.Attribute; } }

	public SkillChangeCell SelectedEquippedCell { get { return parentPanel.SelectedEquippedCell; } }
	public SkillChangeListCell SelectedListCell
	{
		get { return selectedListCell; }
		set { selectedListCell = value; }
	}

	public List<SkillChangeCell> EquippedCells { get { return parentPanel.EquippedCells; } }

	protected override void addMaskCollider()
	{
		// 何もしない
	}



	protected override void createCellList()
	{
		// The empty entry comes first and stays outside the sort.
		createCell(SkillData.None);


		List <SkillData> skills = new List<SkillData>(User.Skill);

		if (skills != null)
		{
			// Works on a copy of the list, so removing other attributes' skills leaves
			// User.Skill's list as it is.
			skills.RemoveAll(f => f.WeaponAttribute != attribute && f.WeaponAttribute != WeaponAttribute.None);

			skills.Sort(pulldownSortFunc);   // ソート

			foreach (SkillData data in skills)
			{
				createCell(data);
			}
		}
	}

	private void createCell(SkillData data)
	{
		GameObject cellObject = createCell();
		if (cellObject != null)
		{
			SkillChangeListCell cell = cellObject.GetComponent< SkillChangeListCell>();
			if(cell != null)
			{
				cell.Initialize(this, data);
			}
		}
	}
	public void SelectCell(SkillChangeListCell selectCell)
	{
		// Choosing the selected cell again deselects it; a new choice is swapped in at once if an
		// equipped slot is also selected.
		if (selectedListCell != selectCell)
		{
			selectedListCell = selectCell;
			parentPanel.SwapSkill();
		}
		else
		{
			selectedListCell = null;
		}

		RefleshListCells();
	}

	public void RefleshListCells()
	{
		foreach(GameObject cellObject in cellList)
		{
			SkillChangeListCell cell = cellObject.GetComponent<SkillChangeListCell>();
			cell.Reflesh();
		}
	}

	public void DecisionButtonClick()
	{
		playSE("se_ok");

		// 通常スキルが一つも装備されていないときにはアラートパネルで指摘
		if (EquippedCells.FindIndex(f => f.Skill.IsExist && !f.IsSpSkill) < 0)
		{
			// FindIndex gives -1 when no equipped cell holds a normal (non-SP) skill; the alert's
			// button calls alertCloseButtonClick on this object and the list stays open.
			Root.AddAlertPanel(AbstractRoot.AlertType.Normal,SystemTextExt.GetText(SystemText.PleaseSetNormalSkill), 
			                   new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Close), gameObject, "alertCloseButtonClick", true,AtlasImage.button_foot_green));
			return;
		}
		// 攻撃スキルが一つも装備されていないときにはアラートパネルで指摘
		if(EquippedCells.FindIndex(f =>
		{
			SkillData data = f.Skill;
			return data.IsExist && !(f.IsSpSkill) && f.Skill.IsAttack;
		}) < 0)
		{
			// Reached only with a normal skill equipped; fails when every equipped normal skill
			// has IsAttack false.
			Root.AddAlertPanel(AbstractRoot.AlertType.Normal,SystemTextExt.GetText(SystemText.PleaseSetAttackSkill), 
			                   new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Close), gameObject, "alertCloseButtonClick", true,AtlasImage.button_foot_green));
			return;
		}

		// このweaponAttributeのスキルを抜出してそれに関しての処理を行う
		bool isChanged = false;
		// Only the skills this list offers are updated: those of this attribute and those with no
		// attribute. Each one takes the slot of the equipped cell holding its id, or
		// SkillSlot.None when it is not equipped.
		if (User.Skill != null)
		{
			for (int i = 0; i < User.Skill.Count; i++)
			{
				SkillData skill = User.Skill[i];
				if(skill.IsExist && (skill.WeaponAttribute == attribute || skill.WeaponAttribute == WeaponAttribute.None))
				{
					SkillChangeCell cell = EquippedCells.Find(f => f.Skill.IsExist && f.Skill.SkillId == skill.SkillId);
					SkillSlot old = skill.Slot;

					if (cell != null)
					{
						skill.Slot = cell.Slot;
					}
					else
					{
						skill.Slot = SkillSlot.None;
					}

					if (skill.Slot != old)
					{
						// Stored back into User.Skill, and isChanged lets the save below run only
						// when at least one slot moved.
						User.Skill[i] = skill;
						isChanged = true;
					}
				}
			}
			if (isChanged)
			{
				UserSkillWriteRequest.SaveSkill();
				WorldData.SavePC();
			}
		}

		// CloseList resets both selections and reloads the equipped cells from the stored skills.
		parentPanel.CloseList();
		Close();
	}


	/// <summary>
	/// Lets the parent restore its layout and selections before the base close.
	/// </summary>
	public override void CloseButtonClick()
	{
		parentPanel.CloseList();
		base.CloseButtonClick();
	}


	private enum SortPullDownCategory
	{
		AttackDescending,
		RareDescending,
		LevelDescending,
	}
	/// <summary>
	/// updateSortPullDownValue maps back by comparing these texts, so the three texts must differ.
	/// </summary>
	private static string getSortPullDownText(SortPullDownCategory category)
	{
		switch (category)
		{
		case SortPullDownCategory.AttackDescending: return SystemTextExt.GetText(SystemText.AttackOrder);
		case SortPullDownCategory.RareDescending: return SystemTextExt.GetText(SystemText.RareOrder);
		case SortPullDownCategory.LevelDescending: return SystemTextExt.GetText(SystemText.LevelOrder);
		}
		return SystemTextExt.GetText(SystemText.AttackOrder);
	}
	
	private void initializeSortPullDown()
	{
		if (SortPullDown != null)
		{
			SortPullDown.Clear();
			
			// 要素を追加
			foreach (SortPullDownCategory category in System.Enum.GetValues(typeof(SortPullDownCategory)))
			{
				SortPullDown.AddItem(getSortPullDownText(category));
			}
			
			// デフォルト値設定
			SortPullDown.value = SortPullDown.items[0];
			
			// 現在の値を更新
			updateSortPullDownValue();
		}
	}
	
	private void updateSortPullDownValue()
	{
		// Falls back to AttackDescending when no text matches.
		sortPullDownValue = SortPullDownCategory.AttackDescending;
		
		if (SortPullDown != null && SortPullDown.value != null)
		{
			string selectedText = SortPullDown.value;
			
			// テキストから値を取得
			foreach (SortPullDownCategory category in System.Enum.GetValues(typeof(SortPullDownCategory)))
			{
				if (selectedText.Equals(getSortPullDownText(category)))
				{
					sortPullDownValue = category;
					break;
				}
			}
		}
	}
	
	public void OnValueChangeSortPullDown()
	{
		// 初回は飛ばす
		//（リストが作成される前に呼ばれた時に、前回値を記憶してしまい、次回変更時に一致しと更新されないケースがあるため。）
		if (isFirstValueChangeSortPullDown)
		{
			isFirstValueChangeSortPullDown = false;
			return;
		}
		
		updateSortPullDownValue();
		
		// Runs after the value update so the refreshed list uses the new order.
		RefleshCellList();
		
		playSE("se_input");
	}

	public void SortPullDownButtonClick()
	{
		playSE("se_node");
	}

	/// <summary>
	/// Rarity and level orders compare descending first and fall back to effect value, descending;
	/// attack order uses effect value only. E.g. rarities 3 and 5 give 5 - 3 = 2 &gt; 0, so the
	/// rarer b comes first. Effect values are cast to int, so 1.2 and 1.9 tie.
	/// </summary>
	private int pulldownSortFunc(SkillData a, SkillData b)
	{
		SortPullDownCategory category = sortPullDownValue;
		int retVal;
		
		if (category == SortPullDownCategory.RareDescending)
		{
			retVal = b.Rarity - a.Rarity;
			if (retVal != 0)
			{
				return retVal;
			}
		}
		else if (category == SortPullDownCategory.LevelDescending)
		{
			retVal = b.Level - a.Level;
			if (retVal != 0)
			{
				return retVal;
			}
		}
		
		return (int)b.EffectValue - (int)a.EffectValue;
	}
}
