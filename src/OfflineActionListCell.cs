/*
 * A list row that keeps its offline entry, draws it through the required OfflineActionInfoDrawer
 * and forwards clicks to the owning list panel.
 */
using UnityEngine;

/// <summary>
/// オフラインミッションリストセル.
/// </summary>
[RequireComponent(typeof(OfflineActionInfoDrawer))]
public class OfflineActionListCell : AbstractListCell
{
	/// <summary>親パネル.</summary>
	private OfflineActionListPanel parentPanel;
	
	/// <summary>オフラインデータ.</summary>
	private OfflineData.OfflineInfo info;
	/// <summary>プロパティ.</summary>
	public OfflineData.OfflineInfo Info { get { return info; } }

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize(OfflineActionListPanel parentPanel, OfflineData.OfflineInfo info)
	{
		this.parentPanel = parentPanel;
		this.info = info;

		OfflineActionInfoDrawer drawer = base.GetComponent<OfflineActionInfoDrawer>();
		// RequireComponent guarantees the drawer exists, so it is used without a null check.
		drawer.Initialize(info);
	}

	/// <summary>
	/// クリック時処理.
	/// </summary>
	public override void OnClick()
	{
		base.OnClick();
		// The panel decides whether a confirmation dialog opens.
		parentPanel.SelectCell(this);
	}
}
