/// <summary>ショップ購入プレビュー付き確認パネル</summary>
public class ShopBuyPreviewConfirmPanel : ShopBuyConfirmPanel {
    private AppearanceData appearance;
    private MasterCostume cacheCostume;
    private AccessoryData accessory;
    private ProfileData.SexCode sex;

    /// <summary>性転換ボタン</summary>
    public UIButton SexChangeButton;
    /// <summary>人型モデル表示</summary>
    public HumanModelDrawer HumanModelDrawer;
    /// <summary>動物モデル表示</summary>
    public AnimalModelDrawer AnimalModelDrawer;

    /// <summary>
    /// Costume for the preview model, computed on first read from the shop item and the current
    /// sex, and cached until SexChangeButtonClick clears it. Costume items map through CostumeData,
    /// and accessories use a fixed record chosen by IsImuOnly and sex. Other items leave it null.
    /// </summary>
    private MasterCostume costume
    {
        get
        {
            if (cacheCostume == null)
            {
                var item = shop.Item;

                if (item != null)
                {
                    if (item.IsCostume)
                    {
                        cacheCostume = CostumeData.GetItemCostume(shop.Item, sex);
                    }
                    else if (item.IsAccessory)
                    {
                        uint id = item.IsImuOnly ? 266 : (uint)(sex == ProfileData.SexCode.Male ? 1 : 2);
                        cacheCostume = Master.GetCostumeRecord(id);
                    }
                }
            }

            return cacheCostume;
        }
    }

    public override void Initialize(MasterShop shop, CloseDelegate closeDelegate = null, BuyDelegate buyDelegate = null)
    {
        // Base setup runs first; sex must then be set before the costume property is first read
        // below.
        base.Initialize(shop, closeDelegate, buyDelegate);

        // 容姿とモデルを作る
        if (shop.Item.IsImuOnly)
        {
            // IsImuOnly items get an unknown sex and no appearance; other items use the player's
            // sex and a random appearance.
            sex = ProfileData.SexCode.Unknown;
            appearance = null;
        }
        else
        {
            sex = playerData.Sex;
            appearance = AppearanceData.CreateRandom();
        }

        // Accessory set holding the shop item, passed to whichever model drawer loads.
        accessory = new AccessoryData();
        accessory.SetEquip(shop.Item);

        if (SexChangeButton != null)
        {
            // Sex switching is offered only for human costumes that are not baby costumes.
            bool canChangeSex = costume.IsHuman && !costume.IsBaby;
            SexChangeButton.gameObject.SetActive(canChangeSex);
        }
        loadModel();
    }

    /// <summary>性転換ボタンが押された</summary>
    public void SexChangeButtonClick()
    {
        playSE( "se_ok" );

        // Toggles between male and female, with an unknown sex becoming male. The cache is cleared
        // so the costume is recomputed for the new sex.
        sex = sex == ProfileData.SexCode.Male ? ProfileData.SexCode.Female : ProfileData.SexCode.Male;
        cacheCostume = null;
        reloadModel();
    }

    public override void BuyButtonClick()
    {
        base.BuyButtonClick();

        // Models are disabled after every buy click, whether it bought, opened the shortage alert
        // or started the maintenance wait.
        setEnabledModel(false);
    }

    /// <summary>モデルをロードする</summary>
    private void loadModel()
    {
        // With no costume, nothing is loaded and no loading panel is added. Otherwise each drawer
        // either loads a costume it can show, or removes its model and hides its rotation buttons.
        if (costume != null)
        {
            if (AnimalModelDrawer != null)
            {
                if (costume.IsImu)
                {
                    AnimalModelDrawer.Initialize(costume.Id, accessory, 1, modelLoaded);
                    AnimalModelDrawer.RotationButtonSetActive( true );
                }
                else
                {
                    AnimalModelDrawer.RemoveModel();
                    AnimalModelDrawer.RotationButtonSetActive( false );
                }
            }

            if (HumanModelDrawer != null)
            {
                if (costume.IsHuman)
                {
                    var faceBase = MasterCostume.CostumeTargetToFaceBaseType(costume.Target);
                    var faceParts = MasterCostume.CostumeTargetToFacePartsType(costume.Target);
                    HumanModelDrawer.Initialize(appearance, costume.Id, accessory, faceBase, faceParts, modelLoaded);
                    HumanModelDrawer.RotationButtonSetActive( true );
                }
                else
                {
                    HumanModelDrawer.RemoveModel();
                    HumanModelDrawer.RotationButtonSetActive( false );
                }
            }

            // The loading panel is added after the loads start; modelLoaded removes it.
            addNowLoadingPanel();
        }
    }

    private void modelLoaded(AnimalModelDrawer amd)
    {
        // ローカルやアセットバンドルからのロードなので、モデルは読み込み終わった後にこのメソッドがコールされる
        setEnabledModel(true);

        removeNowLoadingPanel();
    }

    private void reloadModel()
    {
        // Models stay disabled during the reload until modelLoaded enables them again.
        setEnabledModel(false);
        loadModel();
    }

    /// <summary>モデルの有効無効を設定する</summary>
    private void setEnabledModel( bool enabled )
    {
        if (HumanModelDrawer != null)
        {
            HumanModelDrawer.enabled = enabled;
        }
        if (AnimalModelDrawer != null)
        {
            AnimalModelDrawer.enabled = enabled;
        }
    }
}
