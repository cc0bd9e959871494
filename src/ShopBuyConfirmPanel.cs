/*
 * Confirms one shop purchase, with behaviour split into three modes picked from the entry's
 * currency. Initialize pauses the world's animals unless a shop pause is already active, and asks
 * ValbenixGem to refresh. It then shows the mode's object and hands the entry to the
 * ShopArticleInfoDrawer on the same GameObject, whose figures drive the buy button and quantity
 * input. Quantity changes come back through inputFinished and gem balance changes through
 * gemCountChanged, and each ends in updateButton. A successful ShopData.Buy fires the buy callback
 * once, then either closes the panel or shows a completion alert.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>買い物確認パネル</summary>
[RequireComponent( typeof( ShopArticleInfoDrawer ) )]
public class ShopBuyConfirmPanel : AbstractPanel {
    public delegate void BuyDelegate();
    /// <summary>
    /// Called at most once, after the first successful purchase; buy clears it afterwards.
    /// </summary>
    private BuyDelegate buyDelegate;

    /// <summary>モード</summary>
    public enum Modes {
        /// <summary>
        /// Enum values double as indexes into ModeOnlyObjects.
        /// </summary>
        NormalShop = 0,
        ChargesShop = 1,
        TradeShop = 2,
    }

    #region SerializeField
    /// <summary>
    /// Set in Initialize and read by every button handler, so those handlers assume Initialize has
    /// run.
    /// </summary>
    private Modes mode;
    /// <summary>購入ボタン</summary>
    public UIButton BuyButton;
    /// <summary>数量入力ボタン</summary>
    public GameObject NumInputObject;
    public GemCountLabel GemCountLabel;
    /// <summary>モード別オブジェクト群</summary>
    public GameObject[] ModeOnlyObjects = new GameObject[EnumUtility.Length<Modes>()];
    #endregion

    #region フィールド変数
    /// <summary>BGM演奏中断フラグ</summary>
    private bool isPauseStart;
    /// <summary>商品情報</summary>
    protected MasterShop shop;
    /// <summary>商品情報表示</summary>
    private ShopArticleInfoDrawer infoDrawer;
    /// <summary>
    /// Held and after-trade counts of the first material, filled once by initializeTradeShop.
    /// </summary>
    public UILabel TradeCurrencyBeforeCountLabel;
    public UILabel TradeCurrencyAfterCountLabel;
    #endregion

    #region プロパティ
    /// <summary>購入数</summary>
    private int buyNum { get { return infoDrawer.BuyNum; } }
    /// <summary>購入上限数</summary>
    private int buyMax { get { return infoDrawer.BuyMax; } }
    /// <summary>購入可能状態か？</summary>
    private bool isBuy { get { return infoDrawer.IsBuy; } }
    /// <summary>価格</summary>
    private int price { get { return infoDrawer.Price; } }
    #endregion

    /// <summary>初期化</summary>
    /// <param name="shop">ショップ情報</param>
    /// <param name="closeDelegate">閉じる時に実行する処理</param>
    /// <param name="buyDelegate">購入された時に実行する処理</param>	
    public virtual void Initialize( MasterShop shop, CloseDelegate closeDelegate = null, BuyDelegate buyDelegate = null ) {
        base.initialize();
        this.closeDelegate = closeDelegate;
        this.buyDelegate = buyDelegate;

        this.shop = shop;

        // Gems and gold map to their own modes; every other currency, including item currency, is
        // treated as a trade.
        mode = shop.Currency == CurrencyUnit.Gem ? Modes.ChargesShop
            : (shop.Currency == CurrencyUnit.Gold ? Modes.NormalShop : Modes.TradeShop);

        // ショップ購入中フラグを立てる
        if (!WorldData.IsPauseShop) {
            // isPauseStart records that this panel owns the pause, so Close resumes only a pause
            // this panel started.
            WorldData.PauseAllAnimals( WorldData.PauseMode.Shop );
            isPauseStart = true;
        }

        // ジェム数を再取得
        ValbenixGem.SetReady();

        if (GemCountLabel != null) {
            GemCountLabel.Initialize( null, gemCountChanged );
        }

        for (int i = 0; i < ModeOnlyObjects.Length; i++) {
            var modeObject = ModeOnlyObjects[i];
            if (modeObject != null) {
                // Only the object whose index equals the mode value stays active; null slots are
                // skipped.
                modeObject.SetActive( i == (int)mode );
            }
        }

        // Later handlers read infoDrawer directly, so the required drawer component must be
        // present.
        infoDrawer = GetComponent<ShopArticleInfoDrawer>();
        if (infoDrawer != null) {
            infoDrawer.Initialize( this.shop );
        }

        // Button state depends on the freshly initialized drawer, so it is set after drawer setup.
        updateButton();

        if (mode == Modes.NormalShop) {
            WorldData.TutorialInfo.Panel(WorldData.PlayerData, TutorialData.ID.SellNode, null, true);
        } else if (mode == Modes.TradeShop) {
            initializeTradeShop();
        }
    }
    public override void Close() {
        if (isPauseStart) {
            WorldData.ResumeAllAnimals( WorldData.PauseMode.Shop );
        }

        base.Close();
    }
    /// <summary>
    /// Gem sales enable the button from IsCanBuy, which calls ShopData.IsBuy with false. The button
    /// can therefore stay pressable while IsBuy is false, leading to the gem-shortage alert in
    /// BuyButtonClick. Other modes use IsBuy directly, and a count of 0 always disables the button.
    /// </summary>
    private void updateButton() {
        if (BuyButton != null) {
            var isEnabled = false;
            if (mode == Modes.ChargesShop)
            {
                BuyButton.normalSprite = AtlasImage.button_foot_red.GetName();
                isEnabled = infoDrawer.IsCanBuy;
            }
            else
            {
                isEnabled = isBuy;
            }
            if (buyNum == 0)
                isEnabled = false;

            NGUIUtility.UIButtonSetEnabled( BuyButton, isEnabled );
        }
        if (NumInputObject != null) {
            // Quantity input appears only for item articles outside trade mode that are below the
            // purchase limit.
            var enabled = mode != Modes.TradeShop && shop.ArticleType == ArticleType.Item && !infoDrawer.IsLimitBuy;
            NumInputObject.SetActive( enabled );
        }
    }

    /// <summary>数量入力ボタンクリックイベント</summary>
    public void NumInputButtonClick() {
        // Only item articles in normal or gem mode open a NumInputPanel, seeded with the current
        // balance, count, BuyMax and unit price. The confirm sound plays in every case.
        if (shop.ArticleType == ArticleType.Item) {
            if (mode == Modes.NormalShop) {
                Root.AddNumInputPanel
                (
                    NumInputPanel.Mode.NormalShop,
                    playerData.Money,
                    buyNum,
                    buyMax,
                    price,
                    0,
                    inputFinished
                );
            } else if (mode == Modes.ChargesShop) {
                Root.AddNumInputPanel
                (
                    NumInputPanel.Mode.ChargesShop,
                    ValbenixGem.GetGemCount(),
                    buyNum,
                    buyMax,
                    price,
                    0,
                    inputFinished
                );
            }
        }
        playSE( "se_ok" );
    }
    /// <summary>入力完了</summary>
    /// <param name="count">数値</param>	
    private void inputFinished( int count ) {
        // The count is set first, then the button, because updateButton reads buyNum and IsBuy
        // from the drawer.
        infoDrawer.SetBuyCount( count );
        updateButton();
    }

    /// <summary>購入ボタンクリックイベント</summary>	
    public virtual void BuyButtonClick() {
        switch (mode) {
            case Modes.NormalShop:
            case Modes.TradeShop:
                buy();
                break;
            case Modes.ChargesShop:
                // With enough gems the sale waits for the maintenance check; otherwise a shortage
                // alert offers to go to gem purchase.
                if (isBuy) {
                    StartCoroutine( buyAfterMaintenanceCheck() );
                } else {
                    System.Collections.Generic.List<AlertPanel.ButtonParam> prmList = new System.Collections.Generic.List<AlertPanel.ButtonParam>();
                    // Alert buttons name their handlers on this GameObject by string;
                    // gemBuyButtonClick is reached only through this name.
                    prmList.Add( new AlertPanel.ButtonParam( SystemTextExt.GetText( SystemText.Back ), gameObject, "alertCloseButtonClick", true,
                        AtlasImage.button_foot_green ) );
                    prmList.Add( new AlertPanel.ButtonParam( SystemTextExt.GetText( SystemText.Yes ), gameObject, "gemBuyButtonClick", true,
                        AtlasImage.button_foot_green ) );
                    Root.AddAlertPanel( AbstractRoot.AlertType.Normal, SystemTextExt.GetText( SystemText.ShopGemShortageMessage ), prmList.ToArray(), SystemTextExt.GetText( SystemText.ShopGemShortageTitle ),
                        true );
                    playSE( "se_ok" );
                }
                break;
        }
    }
    /// <summary>A gem sale waits for the maintenance check that Initialize asked for, and is refused during maintenance.</summary>
    private System.Collections.IEnumerator buyAfterMaintenanceCheck() {
        // The button stays disabled for the whole wait, so the sale cannot be started twice;
        // updateButton restores it afterwards.
        NGUIUtility.UIButtonSetEnabled( BuyButton, false );
        yield return ValbenixGem.SellAfterMaintenanceCheck( Root, buy );
        updateButton();
    }

    /// <summary>ジェム購入ボタンクリックイベント</summary>	
    private void gemBuyButtonClick() {
        Root.AddGemBuyListPanel( gemCountChanged );
        playSE( "se_ok" );
    }
    /// <summary>ジェム数が変更になった</summary>	
    private void gemCountChanged() {
        if (infoDrawer != null) {
            // Reinitializing the drawer resets the count to 1 and recomputes balances against the
            // new gem total.
            infoDrawer.Initialize( shop );
        }
        updateButton();
    }

    /// <summary>購入し、アイテムを入手</summary>	
    private void buy() {
        // When ShopData.Buy reports failure, nothing happens, not even a sound.
        if (ShopData.Buy( playerData, shop, buyNum )) {
            if (buyDelegate != null) {
                buyDelegate();
                buyDelegate = null;
            }

            // Gem and trade purchases stay open behind a completion alert whose Close button calls
            // CloseButtonClick. Normal purchases run the BuyItem tutorial step and close at once.
            if (mode != Modes.NormalShop) {
                // アラートを表示
                string message = string.Format( SystemTextExt.GetText( SystemText.ShopBuyFinished ), infoDrawer.Name, buyNum );
                Root.AddAlertPanel( AbstractRoot.AlertType.Normal, message, 
					new AlertPanel.ButtonParam( SystemTextExt.GetText( SystemText.Close ), gameObject, "CloseButtonClick", true, AtlasImage.button_foot_green ), (string)null, true );
			} else {
				WorldData.TutorialInfo.Panel(WorldData.PlayerData, TutorialData.ID.BuyItem, null, true);
				Close();
			}

			playSE( "se_buy" );
        }
    }

    private void initializeTradeShop() {
        // Uses the per-unit need, since trade mode shows no quantity input and the count stays 1.
        // Holding 5 with 3 needed shows 5 and 2, and a shortfall shows a negative number.
        int needCount = shop.MaterialNum_1;
        int haveCount = playerData.CountItem(shop.MaterialItemId_1);
        int afterCount = haveCount - needCount;
        if (TradeCurrencyBeforeCountLabel != null) {
            TradeCurrencyBeforeCountLabel.text = haveCount.ToString();
        }
        if (TradeCurrencyAfterCountLabel != null) {
            TradeCurrencyAfterCountLabel.text = afterCount.ToString();
        }
    }
}
