/*
 * Acts as the scene's UI root: a single instance found lazily, and a set of builders that clone
 * "Panel/<type name>" templates from Resources under this object and pass each panel its arguments
 * through Initialize. Some builders add parts a template may lack (reward labels, skill cells) or
 * move labels before Initialize runs, so that Initialize finds them. At most one loading panel
 * exists, and it is closed in LateUpdate while AutoNowLoading is true. The last slide-in effect
 * panel is kept so that CloseEffectPanel can close it. Action callbacks become CloseDelegate
 * through toClose, and null stays null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AbstractRoot : MonoBehaviour
{
    public enum SlideInEffectType
    {
        EnemyEscape,
        BattleWin,
        BattleLose,
        MissionComplete,
    }
    public enum AlertType
    {
        Normal,
        Small,
        Bigest,
    }

    /// <summary>
    /// Static and writable, so a change is seen by every user of these colours.
    /// </summary>
    public static Color DefaultTextColor = new Color(0.2f, 0.2f, 0.2f, 1f);
    public static Color WarningTextColor = new Color(0.9f, 0.1f, 0.1f, 1f);
    public static Color SelectedCellColor = new Color(1f, 0.9f, 0.5f, 1f);

    /// <summary>UIの基準の高さ</summary>
    public int ScreenHeight = 1136;
    /// <summary>UIの基準の幅</summary>
    public int ScreenWidth = 640;

    /// <summary>true の間はロード中パネルを次のフレームで自動で閉じる</summary>
    public bool AutoNowLoading = true;

    /// <summary>
    /// Cached after the first search; once the cached root is destroyed, Unity's null comparison
    /// makes it null again, and Find searches again.
    /// </summary>
    private static AbstractRoot instance;
    private Camera mainCamera;
    private NowLoadingPanel nowLoadingPanel;
    private SlideInEffectPanel effectPanel;

    public static AbstractRoot Find()
    {
        if (instance == null)
        {
            instance = (AbstractRoot)UnityEngine.Object.FindObjectOfType(typeof(AbstractRoot));
        }
        return instance;
    }

    public Camera MainCamera
    {
        get
        {
            if (mainCamera == null)
            {
                // Found by the MainCamera tag and cached; it stays null when no such object
                // exists, and the setter can supply a camera directly.
                GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
                mainCamera = cameraObject == null ? null : cameraObject.GetComponent<Camera>();
            }
            return mainCamera;
        }
        set { mainCamera = value; }
    }

    /// <summary>ワールド座標をルート（UI）の座標に</summary>
    public Vector3 WorldToRootPosition(Vector3 position, Camera camera)
    {
        // The viewport point runs from 0 to 1, is moved so the screen centre is 0 and then scaled
        // to the reference size, so with 640 by 1136 the centre maps to (0, 0) and the top-right
        // corner to (320, 568); depth is dropped.
        Vector3 viewport = camera.WorldToViewportPoint(position);
        return new Vector3((viewport.x - 0.5f) * ScreenWidth, (viewport.y - 0.5f) * ScreenHeight, 0f);
    }

    private void LateUpdate()
    {
        // The loading panel is only closed here, so setting AutoNowLoading to false keeps it shown
        // until it is set true again.
        if (AutoNowLoading && nowLoadingPanel != null)
        {
            nowLoadingPanel.Close();
            nowLoadingPanel = null;
        }
    }

    /// <summary>パネルを空の雛形（Panel/型名）から作ってルートの下に置く</summary>
    public T AddPanel<T>() where T : AbstractPanel
    {
        // The clone is renamed to the type name so it can be found by that exact name;
        // GetComponent gives null when the template lacks a T component.
        GameObject prefab = Resources.Load<GameObject>("Panel/" + typeof(T).Name);
        GameObject panelObject = Instantiate(prefab, transform);
        panelObject.name = typeof(T).Name;
        return panelObject.GetComponent<T>();
    }

    public AlertPanel AddAlertPanel(AlertType type, string message, AlertPanel.ButtonParam[] buttons, string title = null, bool isPlaySE = false)
    {
        AlertPanel panel = AddPanel<AlertPanel>();
        panel.Initialize(type, message, buttons, title, isPlaySE);
        return panel;
    }

    public void AddAlertPanel(AlertType type, string message, AlertPanel.ButtonParam button, string title = null, bool isPlaySE = false)
    {
        // A single button is wrapped in a one-element array; the created panel is not returned.
        AddAlertPanel(type, message, new AlertPanel.ButtonParam[] { button }, title, isPlaySE);
    }

    public void AddSmallAlertPanel(string message, AlertPanel.ButtonParam button)
    {
        // Small alert with the default title that plays its sound.
        AddAlertPanel(AlertType.Small, message, button, null, true);
    }

    public void AddSlideInEffectPanel(SlideInEffectType type, Action finished, Action closed)
    {
        // Only the latest effect panel is kept, so an earlier one can no longer be closed through
        // CloseEffectPanel.
        effectPanel = AddPanel<SlideInEffectPanel>();
        effectPanel.Initialize(type, finished, closed);
    }

    public void CloseEffectPanel()
    {
        if (effectPanel != null)
        {
            effectPanel.Close();
            effectPanel = null;
        }
    }

    public GameObject AddMissionReportPanel(QuestData.Current quest, Action closed)
    {
        MissionReportPanel panel = AddPanel<MissionReportPanel>();
        // Labels are added before Initialize so that the quest drawer has places to write rewards
        // into.
        addRewardLabels(panel);
        panel.Initialize(quest, toClose(closed));
        return panel.gameObject;
    }

    public void AddMissionDetailsPanel(QuestData.Current quest, Action reportFinished, Action startAutoMove)
    {
        MissionDetailsPanel panel = AddPanel<MissionDetailsPanel>();
        addRewardLabels(panel);
        panel.Initialize(quest, reportFinished, startAutoMove);
    }

    /// <summary>報酬の欄が雛形に無ければ作る（報酬は3つまで）</summary>
    private static void addRewardLabels(Component panel)
    {
        QuestInfoDrawer drawer = panel.GetComponent<QuestInfoDrawer>();
        // Needs a QuestInfoDrawer on the panel whose RewardLabels array exists; labels are made
        // only when that array is empty, as RewardLabel1 to RewardLabel3 with no text.
        if (drawer.RewardLabels.Length == 0)
        {
            drawer.RewardLabels = new UILabel[3];
            for (int i = 0; i < drawer.RewardLabels.Length; i++)
            {
                drawer.RewardLabels[i] = AbstractWidget.AddLabel(panel.transform, "RewardLabel" + (i + 1), null);
            }
        }
    }

    public void AddBattleConfigPanel(AbstractPanel.CloseDelegate closeDelegate)
    {
        AddPanel<BattleConfigPanel>().Initialize(closeDelegate);
    }

    public void AddCharacterSlotCostumeChangePanel(CharacterSlotCostumeChangePanel.Modes mode, SaveInfo.SlotPC slotPC, ItemData item, Action<ItemData> selected, AbstractPanel.CloseDelegate closeDelegate)
    {
        AddPanel<CharacterSlotCostumeChangePanel>().Initialize(mode, slotPC, item, selected, closeDelegate);
    }

    public void AddCharacterSlotCostumeChangePanel(CharacterSlotCostumeChangePanel.Modes mode, SaveInfo.SlotPC slotPC, ItemData item, Action<ItemData> selected)
    {
        AddCharacterSlotCostumeChangePanel(mode, slotPC, item, selected, null);
    }

    public void AddCharacterSlotWeaponChangeListPanel(SaveInfo.SlotPC slotPC, WeaponData weapon, Action<uint> selected, AbstractPanel.CloseDelegate closeDelegate)
    {
        // The list panel reports a chosen weapon; only its WeaponId reaches the caller.
        AddPanel<CharacterSlotWeaponChangeListPanel>().Initialize(slotPC, weapon, w => selected(w.WeaponId), closeDelegate);
    }

    public GameObject AddDamageCell(Transform target, int value, Transform parent, AtlasImage criticalMark, AtlasImage missMark, int delayFrame, AtlasImage damageMark)
    {
        GameObject cellObject = Instantiate(Resources.Load<GameObject>("Cell/DamageCell"), parent);
        cellObject.name = "DamageCell";
        cellObject.GetComponent<DamageCell>().Initialize(this, target, value, criticalMark, missMark, delayFrame, damageMark);
        return cellObject;
    }

    public void AddEnchantChangeListPanel(HumanData target, int slotNo, Action finished)
    {
        AddPanel<EnchantChangeListPanel>().Initialize(target, slotNo, finished);
    }

    public GameObject AddFaceChangePanel(HumanData target, HumanData human, int slotNo, Action finished)
    {
        FaceChangePanel panel = AddPanel<FaceChangePanel>();
        panel.Initialize(target, human, slotNo, finished);
        return panel.gameObject;
    }

    public GameObject AddHairChangePanel(HumanData target, HumanData human, int slotNo, Action finished)
    {
        HairChangePanel panel = AddPanel<HairChangePanel>();
        panel.Initialize(target, human, slotNo, finished);
        return panel.gameObject;
    }

    public GameObject AddPersonalityChangePanel(MasterItem item, HumanData target, int slotNo, Action finished)
    {
        PersonalityChangePanel panel = AddPanel<PersonalityChangePanel>();
        panel.Initialize(item, target, slotNo, finished);
        return panel.gameObject;
    }

    public void AddGemBuyListPanel()
    {
        AddGemBuyListPanel(null);
    }

    public void AddGemBuyListPanel(Action closed)
    {
        AddPanel<GemBuyListPanel>().Initialize(toClose(closed));
    }

    public void AddGoMeetConfirmPanel(AnimalData target, ItemData item, Action<ItemData> use)
    {
        AddPanel<GoMeetConfirmPanel>().Initialize(target, item, use);
    }

    public GameObject AddGuidePanel(uint guideId, AbstractPanel.CloseDelegate closeDelegate)
    {
        GuidePanel panel = AddPanel<GuidePanel>();
        panel.Initialize(guideId, closeDelegate);
        return panel.gameObject;
    }

    public GameObject AddItemDeliveryConfirmPanel(ItemData item, float magnitude, int selectMax, int now, int totalMax, Action<ItemData> delivery)
    {
        ItemDeliveryConfirmPanel panel = AddPanel<ItemDeliveryConfirmPanel>();
        // The delivery callback is passed on unchanged through a lambda.
        panel.Initialize(item, magnitude, selectMax, now, totalMax, it => delivery(it));
        return panel.gameObject;
    }

    public void AddItemFusionConfirmPanel(MasterItemFusion itemFusion, ItemFusionConfirmPanel.FusionDelegate fusionDelegate, FusionPlace place, bool isReadOnly)
    {
        AddPanel<ItemFusionConfirmPanel>().Initialize(itemFusion, fusionDelegate, place, isReadOnly);
    }

    public void AddItemUseConfirmPanel(ItemData item, Action<ItemData> use, string message, string yesText, string noText)
    {
        AddPanel<ItemUseConfirmPanel>().Initialize(item, use, message, yesText, noText);
    }

    /// <summary>ロード中パネル（一つだけ）</summary>
    public void AddNowLoadingPanel()
    {
        // A second call while a loading panel exists does nothing, so there is never more than
        // one.
        if (nowLoadingPanel == null)
        {
            nowLoadingPanel = AddPanel<NowLoadingPanel>();
            nowLoadingPanel.Initialize();
        }
    }

    public void AddNumInputPanel(NumInputPanel.Mode mode, int have, int now, int max, float price, int totalMax, Action<int> inputFinished)
    {
        AddPanel<NumInputPanel>().Initialize(mode, have, now, max, price, totalMax, inputFinished);
    }

    public GameObject AddOfflineActionConfirmPanel(OfflineData.OfflineInfo info, OfflineActionConfirmPanel.DecisionDelegate decisionDelegate)
    {
        OfflineActionConfirmPanel panel = AddPanel<OfflineActionConfirmPanel>();
        panel.Initialize(info, decisionDelegate);
        return panel.gameObject;
    }

    public void OpenOfflineActionList(bool isPlaySE)
    {
        // The list panel is only created when OfflineData.Check calls back; the opening sound is
        // played here, whether or not that has happened yet.
        OfflineData.Check(() => AddPanel<OfflineActionListPanel>().Initialize());
        if (isPlaySE)
        {
            GameSystem.Instance.AudioManager.PlaySE("se_winopen");
        }
    }

    public void AddPremiumPanel(PremiumPanel.Mode mode, AbstractPanel.CloseDelegate closeDelegate)
    {
        PremiumPanel panel = AddPanel<PremiumPanel>();
        // The limit and the time left are parts of the member's view.
        panel.LimitTimeLabel.transform.SetParent(panel.PremiumObject.transform, false);
        panel.RemainTimeLabel.transform.SetParent(panel.PremiumObject.transform, false);
        // Initialize runs after the labels are moved, so it sees them under PremiumObject.
        panel.Initialize(mode, closeDelegate);
    }

    public void AddProfilePanel(HumanData human, AbstractPanel.CloseDelegate closeDelegate)
    {
        AddPanel<ProfilePanel>().Initialize(human, closeDelegate);
    }

    public void AddRegisterListPanel(List<HumanData> list, string title)
    {
        AddPanel<RegisterListPanel>().Initialize(list, title);
    }

    /// <summary>購入確認: 服とアクセサリは試着つき</summary>
    public GameObject AddShopBuyConfirmPanel(MasterShop shop, AbstractPanel.CloseDelegate closeDelegate)
    {
        ShopBuyConfirmPanel panel;
        // Costume and accessory items get the preview panel; any other article, or a missing item,
        // gets the plain confirm panel.
        if (shop.ArticleType == ArticleType.Item && shop.Item != null && (shop.Item.IsCostume || shop.Item.IsAccessory))
        {
            panel = AddPanel<ShopBuyPreviewConfirmPanel>();
        }
        else
        {
            panel = AddPanel<ShopBuyConfirmPanel>();
        }
        panel.Initialize(shop, closeDelegate);
        return panel.gameObject;
    }

    public void AddShopGuidePanel(MasterLocalNotice.CategoryType category)
    {
        AddPanel<ShopGuidePanel>().Initialize(category);
    }

    /// <summary>ショップ: ジェムのショップは一覧パネル、他は ShopPanel</summary>
    public void AddShopPanel(uint shopId, AbstractPanel.CloseDelegate closeDelegate)
    {
        ShopData shopData = new ShopData(shopId, WorldData.PlayerData);
        // Chosen by the shop id; both panels receive the same ShopData built for the player.
        if (ShopData.IsChargesShop(shopId))
        {
            AddPanel<ChargesShopListPanel>().Initialize(shopData, closeDelegate);
        }
        else
        {
            AddPanel<ShopPanel>().Initialize(shopData, closeDelegate);
        }
    }

    public GameObject AddSkillChangeListPanel(SkillChangePanel parentPanel)
    {
        SkillChangeListPanel panel = AddPanel<SkillChangeListPanel>();
        panel.Initialize(parentPanel);
        return panel.gameObject;
    }

    public GameObject AddSkillChangePanel(WeaponAttribute attribute)
    {
        SkillChangePanel panel = AddPanel<SkillChangePanel>();
        // The attribute is put in the name so that panels for different attributes have different
        // names.
        panel.name = attribute + "SkillChangePanel";
        // Adds cells from the template's current count up to the value of SkillSlot.SpSkill, with
        // slots numbered from 1; e.g. one cell in the template and a value of 4 add SkillCell2 to
        // SkillCell4 with slots 2 to 4.
        for (int i = panel.EquippedCells.Count; i < (int)SkillSlot.SpSkill; ++i)
        {
            SkillChangeCell cell = AbstractWidget.AddChild(panel.transform, "SkillCell" + (i + 1)).AddComponent<SkillChangeCell>();
            cell.Slot = (SkillSlot)(i + 1);
            panel.EquippedCells.Add(cell);
        }
        panel.Initialize(attribute);
        return panel.gameObject;
    }

    public void AddSpecialItemListPanel()
    {
        AddPanel<SpecialItemListPanel>().Initialize();
    }

    public void AddWebPanel(GameSystem.URLType type)
    {
        AddPanel<WebPanel>().Initialize(type);
    }

    private static AbstractPanel.CloseDelegate toClose(Action action)
    {
        // A null action stays null, so a panel can tell that no callback was given.
        return action == null ? null : new AbstractPanel.CloseDelegate(action);
    }
}
