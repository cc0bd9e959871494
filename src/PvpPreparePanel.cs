/*
 * Shows the arena entry screen before a match. Initialize pauses animals in Equip mode, stores the
 * callback and arena data, and fills labels for the streak count, win bonus, score, enemy name,
 * attribute matchup and enemy weapon. Three buttons pick plain, complimentary or preferential
 * entry; each click rewrites two flags, and updateButtonMaskAndEnemyPower redraws the masks and
 * enemy power from them. FightButtonClick turns the flags and the held entry item into counts for
 * useTicket. useTicket either hands those counts to the callback and closes, or opens the shop
 * with updateItemInfo as its refresh. Close resumes the animals paused in Initialize.
 */
using UnityEngine;



/// <summary>
/// 武道大会エントリー画面.
/// </summary>
[RequireComponent(typeof(WeaponInfoDrawer))]
public class PvpPreparePanel : AbstractPanel {
	public GameObject WinningObject;

	public UILabel WinningCountLabel;

	public UILabel WinningBonusLabel;

	public UILabel NowPointLabel;

	public UILabel EnemyNameLabel;

	public UILabel EnemyPowerLabel;

	public UILabel AttributeQualityLabel;

	public ItemInfoDrawer[] TicketInfo = new ItemInfoDrawer[1];

	public ItemInfoDrawer[] ComplimentaryInfo = new ItemInfoDrawer[1];

	public ItemInfoDrawer[] PreferentialInfo = new ItemInfoDrawer[1];

	public GameObject TicketButtonMask;

	public GameObject ComplimentaryButtonMask;

	public GameObject PreferentialButtonMask;
	protected UseTicketDelegate useTicketDelegate;

	/// <summary>
	/// Stays null if Initialize was given null, and the labels, masks and item drawers are then
	/// left unset.
	/// </summary>
	private UserArenaData arenaData;

	/// <summary>
	/// At most one of isUseComplimentary and isUsePreferential is true, because every button
	/// handler sets both; both false means plain entry.
	/// </summary>
	private bool isUseComplimentary;

	private bool isUsePreferential;

	public delegate void UseTicketDelegate( int ticket, int complimentary, int preferential, int experience );

	/// <summary>
	/// Recomputed from arenaData on each read, and complimentary entry triples it: an EnemyPower of
	/// 1200 shows as 3600.
	/// </summary>
	private int enemyPower { get {
		int enemyPower = arenaData.EnemyPower();
		if ( isUseComplimentary ) enemyPower *= 3;
		return enemyPower;
	} }

	public void Initialize( UserArenaData arenaData, UseTicketDelegate useTicketDelegate, CloseDelegate closeDelegate ) {
		// Paired with ResumeAllAnimals in Close, using the same Equip mode.
		WorldData.PauseAllAnimals(WorldData.PauseMode.Equip);

		this.useTicketDelegate = useTicketDelegate;
		this.closeDelegate = closeDelegate;
		this.arenaData = arenaData;

		initialize();

		if ( arenaData != null ) {
			int countBattles = arenaData.CountBattles;
			// Only the part above 100 is shown, floored at zero: a WinBonus of 130 displays 30,
			// and one of 90 displays 0.
			int winBonus = System.Math.Max( 0, arenaData.WinBonus(countBattles) -100 );
			int currentScore = arenaData.CurrentScore;

			if ( WinningCountLabel != null ) {
				// With no battles yet, the first-time text replaces the count, and WinningObject
				// is hidden further down.
				if ( countBattles > 0 ) {
					WinningCountLabel.text = string.Format( SystemTextExt.GetText(SystemText.PvpPrepareWinningCountFormat), countBattles );
				} else {
					WinningCountLabel.text = SystemTextExt.GetText(SystemText.PvpPrepareWinningCountFirst);
				}
			}
			if ( WinningBonusLabel != null ) {
				WinningBonusLabel.text = string.Format( SystemTextExt.GetText(SystemText.PvpPrepareWinningBonus), winBonus );
			}
			if ( NowPointLabel != null ) {
				NowPointLabel.text = currentScore.ToString();
			}

			if ( EnemyNameLabel != null ) {
				EnemyNameLabel.text = arenaData.EnemyName();
			}
			WeaponData weaponData = playerData.Weapon;
			WeaponData enemyWeaponData = arenaData.EnemyWeapon();
			if ( AttributeQualityLabel != null ) {
				// A missing weapon on either side counts as SkillAttribute.None for the matchup.
				SkillAttribute myAttr = weaponData.IsExist ? weaponData.SkillAttribute : SkillAttribute.None;
				SkillAttribute enemyAttr = enemyWeaponData.IsExist ? enemyWeaponData.SkillAttribute : SkillAttribute.None;
				// Each bonus type sets its own text and a fixed color; a type outside these three
				// cases leaves the label as it was.
				switch ( SkillData.GetAttributeBonusType( myAttr, enemyAttr ) ) {
				case SkillData.AttributeBonusType.None:
					AttributeQualityLabel.text = SystemTextExt.GetText(SystemText.PvpAttributeQualityNone);
					AttributeQualityLabel.color = AbstractRoot.DefaultTextColor;
					break;
				case SkillData.AttributeBonusType.Up:
					AttributeQualityLabel.text = SystemTextExt.GetText(SystemText.PvpAttributeQualityUp);
					AttributeQualityLabel.color = UnityUtility.MakeColor(95,143,15,255);
					break;
				case SkillData.AttributeBonusType.Down:
					AttributeQualityLabel.text = SystemTextExt.GetText(SystemText.PvpAttributeQualityDown);
					AttributeQualityLabel.color = UnityUtility.MakeColor(231,38,43,255);
					break;
				}
			}
			// The RequireComponent attribute on the class puts this drawer on the same GameObject;
			// here it draws the enemy's weapon.
			WeaponInfoDrawer enemyWeaponInfo = GetComponent<WeaponInfoDrawer>();
			if ( enemyWeaponInfo != null ) {
				enemyWeaponInfo.Initialize( enemyWeaponData );
			}

			if ( WinningObject != null ) {
				WinningObject.SetActive( countBattles > 0 );
			}

			// Runs after the labels so the masks and enemy power match the flags, which are both
			// false on a fresh panel, meaning plain entry.
			updateButtonMaskAndEnemyPower();
			updateItemInfo();
		}
	}

	private void updateButtonMaskAndEnemyPower() {
		if ( TicketButtonMask != null ) {
			// Since the flags are never both true, exactly one of the three masks is active at a
			// time.
			TicketButtonMask.SetActive(! isUseComplimentary && ! isUsePreferential);
		}
		if ( ComplimentaryButtonMask != null ) {
			ComplimentaryButtonMask.SetActive(isUseComplimentary && ! isUsePreferential);
		}
		if ( PreferentialButtonMask != null ) {
			PreferentialButtonMask.SetActive(! isUseComplimentary && isUsePreferential);
		}
		if ( EnemyPowerLabel != null ) {
			EnemyPowerLabel.text = enemyPower.ToString();
			// The warning color marks the tripled value shown during complimentary entry.
			EnemyPowerLabel.color = isUseComplimentary ? AbstractRoot.WarningTextColor : AbstractRoot.DefaultTextColor;
		}
	}

	/// <summary>
	/// Item 4703u takes priority whenever the player holds any; otherwise 4700u is used, with its
	/// count read from the inventory either way.
	/// </summary>
	private ItemData ticketItem { get {
		uint ticketId;
		if ( playerData.IsHaveItem( 4703u ) ) {
			ticketId = 4703u;
		} else {
			ticketId = 4700u;
		}
		return new ItemData( ticketId, playerData.CountItem( ticketId ) );
	} }

	// ===============================================================

	private void updateItemInfo() {
		{ // 観戦手形.
			ItemData item = ticketItem;
			foreach ( ItemInfoDrawer itemInfo in TicketInfo ) {
				if ( itemInfo != null ) {
					itemInfo.Initialize( item );
				}
			}
		}
		{ // 無料観戦券.
			// Each block builds one ItemData and pushes it into every non-null drawer of its
			// array, so several drawers can show the same count.
			ItemData item = new ItemData( 4702u, playerData.CountItem( 4702u ) );
			foreach ( ItemInfoDrawer itemInfo in ComplimentaryInfo ) {
				if ( itemInfo != null ) {
					itemInfo.Initialize( item );
				}
			}
		}
		{ // 優先観戦券.
			ItemData item = new ItemData( 4701u, playerData.CountItem( 4701u ) );
			foreach ( ItemInfoDrawer itemInfo in PreferentialInfo ) {
				if ( itemInfo != null ) {
					itemInfo.Initialize( item );
				}
			}
		}
	}

	public override void Close() {
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Equip);
		base.Close();
	}

	// ========================================
	// UI入力.
	// ========================================

	public override void CloseButtonClick() {
		// Once a battle has been counted, leaving needs confirmation. Yes goes to
		// closeOkButtonClick, which is reached only through its string name here, so renaming it
		// breaks the button.
		if ( arenaData.CountBattles > 0 ) {
			Root.AddAlertPanel( AbstractRoot.AlertType.Small,
				SystemTextExt.GetText(SystemText.PvpPrepareLeaveConfirm),
			new AlertPanel.ButtonParam[]{
				new AlertPanel.ButtonParam( SystemTextExt.GetText(SystemText.Yes), gameObject, "closeOkButtonClick", true, AtlasImage.button_foot_green ),
				new AlertPanel.ButtonParam( SystemTextExt.GetText(SystemText.No), gameObject, "alertCloseButtonClick", true, AtlasImage.button_foot_green )
			} );
		} else {
			base.CloseButtonClick();
		}
	}
	private void closeOkButtonClick() {
		playSE("se_ok");
		Close ();
	}

	public void TicketButtonClick() {
		playSE("se_ok");
		isUseComplimentary = false;
		isUsePreferential = false;
		updateButtonMaskAndEnemyPower();
	}
	public void ComplimentaryButtonClick() {
		playSE("se_ok");
		isUseComplimentary = true;
		isUsePreferential = false;
		updateButtonMaskAndEnemyPower();
	}
	public void PreferentialButtonClick() {
		playSE("se_ok");
		isUseComplimentary = false;
		isUsePreferential = true;
		updateButtonMaskAndEnemyPower();
	}
	public void FightButtonClick() {
		playSE("se_ok");

		// The flags choose the add-on items, and ticketItem chooses the base item. 4703u is sent
		// in the experience slot with ticket 0, while 4700u is sent as ticket 1. Nothing happens
		// when the chosen item does not exist.
		ItemData useItem = ticketItem;
		if ( useItem.IsExist ) {
			bool isExp = ( useItem.Id == 4703u );
			useTicket( isExp?0:1, isUseComplimentary?1:0, isUsePreferential?1:0, isExp?1:0 );
		}
	}

	private void useTicket( int ticket = 1, int complimentary = 0, int preferential = 0, int experience = 0 ) {
		// Passes if the requested count of 4700u or of 4703u is held; for example, ticket 0 with
		// experience 1 needs at least one 4703u.
		if (
			( ( ticket > 0 ) && ( playerData.CountItem( 4700u ) >= ticket ) )
			|| ( ( experience > 0 ) && ( playerData.CountItem( 4703u ) >= experience ) )
		) {
			// A zero add-on count needs no stock; a nonzero one needs that many 4702u or 4701u.
			if (
				( ( complimentary == 0 ) || ( playerData.CountItem( 4702u ) >= complimentary ) ) &&
				( ( preferential == 0 ) || ( playerData.CountItem( 4701u ) >= preferential ) )
			) {
				if ( useTicketDelegate != null ) {
					useTicketDelegate( ticket, complimentary, preferential, experience );
					// Clearing the delegate keeps it from firing a second time, and closeDelegate
					// is dropped before Close runs.
					useTicketDelegate = null;
					closeDelegate = null;
				}
				Close();
				return;
			}
		}
		// Any shortfall opens the arena charges shop; updateItemInfo is passed so the item counts
		// shown can be refreshed afterwards.
		Root.AddShopPanel( ShopData.ArenaChargesShopId, updateItemInfo );
	}

	protected override void addMaskCollider() {
		addMaskColliderBlack();
	}
}
