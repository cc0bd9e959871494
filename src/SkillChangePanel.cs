/*
 * Shows one weapon attribute's equipped skill slots and runs the SkillChangeListPanel used to
 * change them. A slot and a list cell selected together are swapped by SwapSkill, which changes
 * only the slot cell on screen. Closing the list clears both selections and reloads the cells from
 * User.EquippedSkill, dropping swaps the list's decision button did not save. Under a
 * SkillSetPanel, that parent moves every sibling panel; otherwise this panel moves itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillChangePanel : AbstractPanel
{
	public UISprite BackGround;

	public UIButton AutoEquipButton;

	public UILabel AttributeLabel;
	public UILabel CpTotalLabel;
	public UILabel PowerTotalLabel;

	public UISprite SubjectBackGround;

	public Color[] attributeBackGroundColors = new Color[] { new Color32(0xb7, 0xcd, 0xeb, 0xff), new Color32(0xc6, 0xd6, 0xa2, 0xff), new Color32(0xe1, 0xb9, 0xc4, 0xff) };
	/// <summary>
	/// このソフトウェアのスキルメニューには「斬 / 打 / 射」のパネルが存在するため、どのパネルであるかを認識しなくてはならない。
	/// </summary>
	private WeaponAttribute attribute;
	public WeaponAttribute Attribute { get { return attribute; } }
	
	private bool isEquippedAttribute
	{
		get
		{
			HumanData equippedPlayer = WorldData.PlayerData;
			return equippedPlayer.WeaponAttribute == attribute;
		}
	}

	private SkillChangeCell selectedEquippedCell = null; // 現在選択中のスキル
	public List<SkillChangeCell> EquippedCells; // 装備しているスキル

	private Vector3 defaultPosition;

	private SkillChangeListPanel listPanel;
	public UIButton OpenListButton;
	
	// 親のSkillSetPanelを取得する。
	private SkillSetPanel skillSetPanel
	{
		get
		{
			// Null when the parent has no SkillSetPanel, which makes openList and CloseList move
			// only this panel.
			return transform.parent.GetComponent<SkillSetPanel>();
		}
	}

	public SkillChangeListCell SelectedListCell
	{
		get { return (listPanel == null) ? null : listPanel.SelectedListCell; }
		set { if (listPanel != null) listPanel.SelectedListCell = value; }
	}
	public SkillChangeCell SelectedEquippedCell { get { return selectedEquippedCell; } }
	
	public void Initialize(WeaponAttribute attribute)
	{
		base.initialize();

		this.attribute = attribute;

		if (BackGround != null)
		{
			// Attribute value 1 takes the first color; values outside the color array leave the
			// backgrounds unchanged.
			int index = (int)attribute - 1;
			if (index >= 0 && index < attributeBackGroundColors.Length)
			{
				BackGround.color = attributeBackGroundColors[index];

				if(SubjectBackGround != null)
				SubjectBackGround.color = attributeBackGroundColors[index];
			}
		}

		if (AttributeLabel != null)
		{
			AttributeLabel.text = string.Format("{0}{1}", attribute.GetName(), SystemTextExt.GetText(SystemText.EquippedSkill));
		}

		refleshEquippedCells();
	}

	protected override void addMaskCollider()
	{
		// 何もしない
	}

	private void Start()
	{
		// Recorded in Start, so it is the position given before the first frame, such as one set
		// by SkillSetPanel.
		defaultPosition = transform.localPosition;
	}

	private void refleshEquippedCells()
	{
		List<SkillData> skillList = User.EquippedSkill(attribute);

		foreach(SkillChangeCell cell in EquippedCells)
		{
			// Each cell takes the stored skill whose Slot matches its own, which drops any swap
			// not yet saved.
			SkillData data = (skillList == null) ? SkillData.None : skillList.Find(f => f.Slot == cell.Slot);
			cell.Initialize(this, data);
		}

		refleshCells();
	}

	public bool IsOpenList { get { return listPanel != null; } }
	public void OpenListButtonClick()
	{
		playSE("se_ok");
		if (!IsOpenList)
		{
			openList();
		}
	}

	private void openList()
	{
		if (!IsOpenList)
		{
		    // もし、取りつけられるSkillの画面を開く場合、
		    // スキルが設定できる（今回ならば）各「斬 / 打 / 射」のSkillChangePanelだったら、
		    // SkillSetPanelによって、それぞれの場所にしなくてはいけない。
			// さもなくば、通常の処理を行う
		    if (skillSetPanel != null)
		    {
		        skillSetPanel.OpenSkillChangePanel(this);
		    }
		    else
		    {
		        ListOpenAnimation(true);
			}
			
			// Its local position is the negation of the panel's moved-to position, offsetting the
			// list back by that amount.
			GameObject listObject = Root.AddSkillChangeListPanel(this);
			if (listObject != null)
			{
				listObject.transform.parent = transform;
				listObject.transform.localPosition = getToPos(true) * -1.0f;

				listPanel = listObject.GetComponent<SkillChangeListPanel>();
				toggleOpenListButton();
			}
		}
	}


	public void CloseList()
	{
		if (IsOpenList)
		{
			// もし、SkillChangeListを閉じる場合、
			// Skillでの処理がSkillSetPanelによって制御されているだった場合、SkillSetPanelを閉じさせます。
			// さもなくば、通常の処理を行う
		    if (skillSetPanel != null)
		    {
		        skillSetPanel.CloseSkillChangePanel();
		    }
		    else
		    {
		        ListCloseAnimation();
			}

			// Selections are cleared only after the list is gone, then the cells reload from the
			// stored skills.
			listPanel.Close();
			listPanel = null;
			toggleOpenListButton();
			
			selectedEquippedCell = null;
			SelectedListCell = null;
			
			refleshEquippedCells();
		}
	}
	
	private Vector3 getFromPos()
	{
		return defaultPosition;
	}
	
	/// <summary>
	/// With isCurrent the panel keeps x and z but takes the Slash row's y (346); otherwise it moves
	/// below the screen, e.g. ScreenHeight 1136 gives y = -(568 + 320) = -888.
	/// </summary>
	private Vector3 getToPos(bool isCurrent)
	{
		Vector3 position = transform.localPosition;

		if(isCurrent)
		{
			position.y = SkillSetPanel.GetPosition(WeaponAttribute.Slash).y;
		}
		else
		{
			position.y = -(Root.ScreenHeight / 2 + 320);
		}
		return position;
	}

	public void ListOpenAnimation(bool isCurrent)
	{
		transform.localPosition = getToPos(isCurrent);
	}

	public void ListCloseAnimation()
	{
		transform.localPosition = getFromPos();
	}

	/// <summary>
	/// Only one of the two buttons shows: open-list while closed, auto-equip while open.
	/// </summary>
	private void toggleOpenListButton()
	{
		if (OpenListButton != null)
		{
			OpenListButton.gameObject.SetActive(!IsOpenList);
		}
		if (AutoEquipButton != null)
		{
			AutoEquipButton.gameObject.SetActive(IsOpenList);
		}
	}
	
	public void AutoEquipButtonClick()
	{
		if (IsOpenList)
		{
			playSE("se_ok");
			
			// Saves only when AutoEquipSkills reports a change; the list closes either way and the
			// cells reload.
			if (playerData.AutoEquipSkills(attribute))
			{
				UserSkillWriteRequest.SaveSkill();
				WorldData.SavePC();
			}

			CloseList();
		}
	}
	
	public void SelectCell(SkillChangeCell selectCell)
	{
		// Same toggle as the list side: reselecting deselects, and a new slot swaps at once if a
		// list cell is selected.
		if (selectedEquippedCell != selectCell)
		{
			selectedEquippedCell = selectCell;
			
			// リスト側でスキルが選択されている時は入れ替えを行う。
			SwapSkill();
		}
		else
		{
			selectedEquippedCell = null;
		}

		if (!IsOpenList)
		{
			openList();
		}
		else
		{
			listPanel.RefleshListCells();
		}

		refleshCells();
	}

	private void refleshCells()
	{
		// Sums Cost of every filled slot and EffectValue, cast to int, of attack skills only, read
		// from the master record; e.g. costs 3 and 5 with one attack of 120.7 show 8 and 120.
		int equippedCpTotal, equippedPowerTotal;
		equippedCpTotal = equippedPowerTotal = 0;
		foreach(SkillChangeCell cell in EquippedCells)
		{
			SkillData skill = cell.Skill;
			if (skill.IsExist)
			{
				MasterSkill record = Master.GetSkillRecord(cell.Skill.SkillId);
				equippedCpTotal += record.Cost;

				if(record.IsAttack)
					equippedPowerTotal += (int)record.EffectValue;
			}
			cell.Reflesh();
		}

		if (CpTotalLabel != null)
		{
			CpTotalLabel.text = equippedCpTotal.ToString();
		}
		
		if(PowerTotalLabel != null)
		{
			PowerTotalLabel.text = equippedPowerTotal.ToString();
		}
	}

	public void SwapSkill()
	{
		// Needs both selections; with only one, a click just marks that side.
		if ((SelectedListCell == null) || (selectedEquippedCell == null))
		{
			return;
		}

		foreach (SkillChangeCell cell in EquippedCells)
		{
			if (cell == selectedEquippedCell)
			{
				cell.Initialize(this, SelectedListCell.Skill);
				selectedEquippedCell = null;
				SelectedListCell = null;
				break;
			}
		}

		refleshCells();
		listPanel.RefleshListCells();
	}
}
