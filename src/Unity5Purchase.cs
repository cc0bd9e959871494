/*
 * Connects gem purchases to the store through Unity IAP. The first access to Instance creates a
 * persistent object and registers every master Gem product id as a consumable. OnInitialized
 * stores the controller that GemPack.OnBuy needs. The store replies through ProcessPurchase or
 * OnPurchaseFailed; both set isAnswered, and Update then turns the automatic loading display back
 * on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// ストア課金 (Unity IAP。ジェムパックはマスター Gem の行)
/// </summary>
public partial class Unity5Purchase : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// ジェムパック (マスター Gem の行一つ)
	/// </summary>
	public partial class GemPack
	{
		/// <summary>
		/// Wraps one master row, and every property reads straight from it.
		/// </summary>
		private MasterGem record;

		public GemPack(MasterGem record)
		{
			this.record = record;
		}

		public string Name { get { return record.Name; } }
		public string StringPrice { get { return record.Price; } }
		public int Gem { get { return record.Gem; } }
		public string ProductId { get { return record.ProductId; } }

		/// <summary>
		/// ストアに購入を頼む。支払われた時だけ (ProcessPurchase) ジェムが増える
		/// </summary>
		public void OnBuy()
		{
			// Needs the controller stored by OnInitialized, so it must run after store
			// initialization has succeeded.
			Instance.controller.InitiatePurchase(record.ProductId);
		}
	}

	private static Unity5Purchase instance;
	private IStoreController controller;
	/// <summary>
	/// Set by either store reply and cleared by Update, so the loading display is restored once per
	/// frame that has a reply.
	/// </summary>
	private bool isAnswered;

	/// <summary>
	/// ストアとつながった購入係 (初回にマスター Gem の商品で初期化する)
	/// </summary>
	public static Unity5Purchase Instance
	{
		get {
			if (instance == null) {
				GameObject go = new GameObject("Unity5Purchase");
				// Survives scene loads, so the store listener object stays alive across screens.
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Unity5Purchase>();
				ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
				foreach (MasterGem gem in Master.Gem) {
					builder.AddProduct(gem.ProductId, ProductType.Consumable);
				}
				UnityPurchasing.Initialize(instance, builder);
			}
			return instance;
		}
	}

	/// <summary>
	/// 売っているジェムパック (マスター Gem の順)
	/// </summary>
	public static List<GemPack> ListGems
	{
		// Builds new wrappers on every access.
		get { return Master.Gem.ConvertAll(f => new GemPack(f)); }
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Unity5Purchase initialize failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		// A product id that is not in master Gem is still reported Complete, and no gems are
		// added.
		MasterGem gem = Master.Gem.Find(f => f.ProductId == e.purchasedProduct.definition.id);
		if (gem != null) {
			ValbenixGem.BuyGem(gem.Gem, e.purchasedProduct.transactionID);
		}
		isAnswered = true;
		// Complete tells the store that this purchase is finished, so it is not delivered again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("Unity5Purchase failed " + (product != null ? product.definition.id : null) + ": " + reason);
		isAnswered = true;
		AbstractRoot root = AbstractRoot.Find();
		if (root != null) {
			root.AddAlertPanel(AbstractRoot.AlertType.Normal, SystemText.GemBuyFailed.GetText(), new AlertPanel.ButtonParam(SystemText.OK.GetText(), null, null, true, AtlasImage.button_foot_green), SystemText.BuyGem.GetText(), true);
		}
	}

	/// <summary>
	/// ストアが答えたら、次のフレームで読み込み中表示を自動に戻す (購入画面が止めたもの)
	/// </summary>
	private void Update()
	{
		if (isAnswered) {
			isAnswered = false;
			AbstractRoot root = AbstractRoot.Find();
			if (root != null) {
				root.AutoNowLoading = true;
			}
		}
	}
}
