/*
 * List row for one policy: Initialize shows its name and a status of ToChange when it differs from
 * the parent panel's CurrentPolicy or ToInherit when it matches, and a click is passed to the
 * parent panel's SelectCell.
 */
using UnityEngine;

/// <summary>
/// 法案セル
/// </summary>
public class PolicySelectCell : AbstractListCell
{
	/// <summary>法案名称</summary>
	public UILabel PolicyLabel;
	/// <summary>法案ステータス</summary>
	public UILabel StatusLabel;

	/// <summary>親クラス</summary>
	PolicySelectPanel parentPanel;
	/// <summary>担当する法案</summary>
	ParliamentaryData.Policy policy;

	/// <summary>
	/// 法案情報
	/// </summary>
	public ParliamentaryData.Policy Policy
	{
		get {return policy;}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="parentPanel"></param>
	/// <param name="policy"></param>
	public void Initialize(PolicySelectPanel parentPanel, ParliamentaryData.Policy policy)
	{
		this.parentPanel = parentPanel;
		this.policy = policy;

		if (PolicyLabel != null)
		{
			PolicyLabel.text = WorldData.SaveData.Policy2String(policy);
		}

		if (StatusLabel != null)
		{
			StatusLabel.text = (policy != parentPanel.CurrentPolicy) ?
				SystemTextExt.GetText(SystemText.ToChange) : SystemTextExt.GetText(SystemText.ToInherit);
		}
    }

	/// <summary>
	/// 選択されたら
	/// </summary>
	public override void OnClick()
	{
		base.OnClick();
		// parentPanel is set only in Initialize, so a click before it would throw
		// NullReferenceException.
		parentPanel.SelectCell(this);
	}
}
