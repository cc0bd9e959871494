/*
 * Shows search results one page of up to 100 cells at a time and starts an automatic trip to a
 * chosen human. createCellList builds the current page and recomputes pageMax. The page buttons
 * move pageNow and rebuild, and sort or type changes reset to the first page. GoMeetConfirm stores
 * the target and opens a confirmation whose callback, useAutoMoveItem, spends one item on a
 * successful start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class RegisterListPanel : HumanListPanel {

	public UILabel ResultLabel;

	private int pageNow;

	private int pageMax;

	private const int cellLimit = 100;

	public UIButton NextPageButton;

	public UIButton PrevPageButton;

	private AnimalData goMeetTarget = null;

	protected override void createCellList() {
		List<HumanData> humanList = getHumanList();
		if ( ( humanList != null ) && ( humanList.Count > 0 ) ) {
			for ( int i=0;i<cellLimit;i++) {
				// Page p covers indices p*100 to p*100+99; null entries are skipped but still use
				// up a slot.
				int cellIndex = i + pageNow * cellLimit;
				if ( cellIndex < humanList.Count ) {
					HumanData human = humanList[cellIndex];
					if ( human != null ) {
						createCell( human );
					}
				} else {
					break;
				}
			}
			// This is the last zero-based page: 250 humans give 249/100 = 2, so pages 0 to 2,
			// while 100 humans give 0.
			pageMax = ( humanList.Count - 1 ) / cellLimit;
		} else {
			pageMax = 0;
		}

		if ( ResultLabel != null ) {
			ResultLabel.text = string.Format( SystemTextExt.GetText(SystemText.SearchResultFormat), ( humanList == null ) ? 0 : humanList.Count );
		}

		updateNoCellLabel();

		updatePageButton();
	}

	public override void OnValueChangeTypePullDown() {
		// Reset before calling the base handler, so a new filter or ordering starts on page one.
		pageNow = 0;
		base.OnValueChangeTypePullDown();
	}

	public override void OnValueChangeSortPullDown() {
		pageNow = 0;
		base.OnValueChangeSortPullDown();
	}

	public void NextPageButtonClick() {
		pageNow = UnityUtility.Range( 0, pageMax, pageNow +1 );
		RefleshCellList();
	}

	public void PrevPageButtonClick() {
		pageNow = UnityUtility.Range( 0, pageMax, pageNow -1 );
		RefleshCellList();
	}

	// =========================================================================
	/// <summary>
	/// ページめくりボタンの有効化自動更新.
	/// </summary>
	private void updatePageButton() {
		if ( NextPageButton != null ) {
			// With a single page, both buttons are disabled.
			NextPageButton.isEnabled = (( pageMax > 0 ) && ( pageNow < pageMax ));
		}
		if ( PrevPageButton != null ) {
			PrevPageButton.isEnabled = (( pageMax > 0 ) && ( pageNow > 0 ));
		}
	}

	public void GoMeetConfirm( AnimalData target ) {
		// Kept in a field because the confirm callback receives only the item.
		goMeetTarget = target;
		{	// アイテムチェック.
			ItemData useItem = new ItemData(
				3500u, playerData.CountItem(3500u )
			);
			Root.AddGoMeetConfirmPanel( target, useItem, useAutoMoveItem );
		}
	}

	private void useAutoMoveItem( ItemData item ) {
		if ( playerData.StartAutoMove( goMeetTarget ) ) {
			// One 3500u is spent and the achievement set only when the move starts; the panels
			// close either way.
			playerData.AddItem( item.Id, -1, false );
			WorldData.Achievement.SetComplete( AchievementData.Kind.Butterfly );
		}

		CloseAll();
	}
}
