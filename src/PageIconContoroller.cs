/*
 * Builds one page-indicator icon for each UIDragScrollView under CenterOnChild by cloning a child
 * named Template. Each frame it lights the icon of the centred page, taking the page number from
 * the centred object's name. Without CenterOnChild the component destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ページアイコン操作クラス.
/// </summary>
public class PageIconContoroller : MonoBehaviour
{
	/// <summary>
	/// 中央発見エンジン.
	/// </summary>
	public UICenterOnChild CenterOnChild;

	private int nowPage = 0;
	private List<GameObject> pageObjects = new List<GameObject>();
	private List<UISprite> pageIcons = new List<UISprite>();

	/// <summary>
	/// ページ数.
	/// </summary>
	private int maxPage { get { return pageIcons.Count; } }

	/// <summary>
	/// 起動.
	/// </summary>
	private void Awake()
	{
		if (CenterOnChild != null)
		{
			// 対象オブジェクト登録.
			UIDragScrollView[] dragScrollViews = CenterOnChild.GetComponentsInChildren<UIDragScrollView>();
			int pageCount = dragScrollViews.Length;
			for (int i = 0; i < dragScrollViews.Length; i++)
			{
				pageObjects.Add(dragScrollViews[i].gameObject);
			}

			// アイコン登録.
			UIGrid grid = base.GetComponent<UIGrid>();
			if (grid != null)
			{
				// The template is cloned while still active so the copies stay visible, and it is
				// hidden afterwards.
				GameObject template = grid.transform.FindChild("Template").gameObject;
				for (int i = 0; i < pageCount; i++)
				{
					GameObject iconObject = Instantiate(template);
					if (iconObject != null)
					{
						iconObject.transform.parent = grid.transform;
						pageIcons.Add(iconObject.GetComponent<UISprite>());
					}
				}
				template.SetActive(false);
			}

			// 最初はページ１指定.
			changePage(1);
		}
		else
		{
			Destroy(this);
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		// 中央がどのページか確認して、そのアイコンを明るく表示.
		int page = 0;
		foreach (GameObject pageObject in pageObjects)
		{
			if (pageObject == CenterOnChild.centeredObject)
			{
				// Page numbers are 1-based and come from object names; a result of 0 or less is
				// ignored below.
				page = UnityUtility.ParseInt(pageObject.name);
				break;
			}
		}
		if (page > 0)
		{
			if (nowPage != page){
				changePage(page);
			}
		}
	}

	/// <summary>
	/// ページ変更.
	/// </summary>
	private void changePage(int newPage)
	{
		// Out-of-range pages are ignored, which includes every page when the grid was missing and
		// no icons exist.
		if (newPage > 0 && newPage <= maxPage){
			nowPage = newPage;
			for (int page = 1; page <= pageIcons.Count; page++){
				pageIcons[page - 1].spriteName = page != newPage ? "page_off" : "page_on";
			}
		}
	}
}
