using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AbstractRoot : MonoBehaviour
{
    public GameObject AddMissionReportPanel(QuestData.Current a0, Action a1) { throw new System.NotImplementedException(); }
    public void AddSlideInEffectPanel(AbstractRoot.SlideInEffectType a0, Action a1, Action a2) { throw new System.NotImplementedException(); }
    public void CloseEffectPanel() { throw new System.NotImplementedException(); }
    public static Color DefaultTextColor { get; set; }
    public static AbstractRoot Find() { throw new System.NotImplementedException(); }
    public static Color SelectedCellColor { get; set; }
    public static Color WarningTextColor { get; set; }
    public void AddAlertPanel(AbstractRoot.AlertType a0, string a1, AlertPanel.ButtonParam[] a2, string a3 = null, bool a4 = false) { throw new System.NotImplementedException(); }
    public void AddAlertPanel(AbstractRoot.AlertType a0, string a1, AlertPanel.ButtonParam a2, string a3 = null, bool a4 = false) { throw new System.NotImplementedException(); }
    public void AddBattleConfigPanel(AbstractPanel.CloseDelegate a0) { throw new System.NotImplementedException(); }
    public void AddCharacterSlotCostumeChangePanel(CharacterSlotCostumeChangePanel.Modes a0, SaveInfo.SlotPC a1, ItemData a2, Action<ItemData> a3, AbstractPanel.CloseDelegate a4) { throw new System.NotImplementedException(); }
    public void AddCharacterSlotCostumeChangePanel(CharacterSlotCostumeChangePanel.Modes a0, SaveInfo.SlotPC a1, ItemData a2, Action<ItemData> a3) { throw new System.NotImplementedException(); }
    public void AddCharacterSlotWeaponChangeListPanel(SaveInfo.SlotPC a0, WeaponData a1, Action<uint> a2, AbstractPanel.CloseDelegate a3) { throw new System.NotImplementedException(); }
    public GameObject AddDamageCell(Transform a0, int a1, Transform a2, AtlasImage a3, AtlasImage a4, int a5, AtlasImage a6) { throw new System.NotImplementedException(); }
    public void AddEnchantChangeListPanel(object a0, int a1, Action a2) { throw new System.NotImplementedException(); }
    public GameObject AddFaceChangePanel(HumanData a0, HumanData a1, int a2, object a3) { throw new System.NotImplementedException(); }
    public void AddGemBuyListPanel() { throw new System.NotImplementedException(); }
    public void AddGemBuyListPanel(Action a0) { throw new System.NotImplementedException(); }
    public void AddGoMeetConfirmPanel(AnimalData a0, ItemData a1, Action<ItemData> a2) { throw new System.NotImplementedException(); }
    public GameObject AddGuidePanel(uint a0, object a1) { throw new System.NotImplementedException(); }
    public GameObject AddHairChangePanel(HumanData a0, HumanData a1, int a2, Action a3) { throw new System.NotImplementedException(); }
    public GameObject AddItemDeliveryConfirmPanel(ItemData a0, float a1, int a2, int a3, int a4, Action<ItemData> a5) { throw new System.NotImplementedException(); }
    public void AddItemFusionConfirmPanel(MasterItemFusion a0, ItemFusionConfirmPanel.FusionDelegate a1, FusionPlace a2, bool a3) { throw new System.NotImplementedException(); }
    public void AddItemUseConfirmPanel(ItemData a0, Action<ItemData> a1, string a2, string a3, string a4) { throw new System.NotImplementedException(); }
    public void AddMissionDetailsPanel(QuestData.Current a0, Action a1, Action a2) { throw new System.NotImplementedException(); }
    public void AddNowLoadingPanel() { throw new System.NotImplementedException(); }
    public void AddNumInputPanel(NumInputPanel.Mode a0, int a1, int a2, int a3, float a4, int a5, Action<int> a6) { throw new System.NotImplementedException(); }
    public GameObject AddOfflineActionConfirmPanel(OfflineData.OfflineInfo a0, OfflineActionConfirmPanel.DecisionDelegate a1) { throw new System.NotImplementedException(); }
    public GameObject AddPersonalityChangePanel(MasterItem a0, HumanData a1, int a2, Action a3) { throw new System.NotImplementedException(); }
    public void AddPremiumPanel(PremiumPanel.Mode a0, AbstractPanel.CloseDelegate a1) { throw new System.NotImplementedException(); }
    public void AddProfilePanel(HumanData a0, object a1) { throw new System.NotImplementedException(); }
    public void AddRegisterListPanel(List<HumanData> a0, string a1) { throw new System.NotImplementedException(); }
    public GameObject AddShopBuyConfirmPanel(MasterShop a0, AbstractPanel.CloseDelegate a1) { throw new System.NotImplementedException(); }
    public void AddShopGuidePanel(MasterLocalNotice.CategoryType a0) { throw new System.NotImplementedException(); }
    public void AddShopPanel(uint a0, AbstractPanel.CloseDelegate a1) { throw new System.NotImplementedException(); }
    public GameObject AddSkillChangeListPanel(SkillChangePanel a0) { throw new System.NotImplementedException(); }
    public GameObject AddSkillChangePanel(WeaponAttribute a0) { throw new System.NotImplementedException(); }
    public void AddSmallAlertPanel(string a0, AlertPanel.ButtonParam a1) { throw new System.NotImplementedException(); }
    public void AddSpecialItemListPanel() { throw new System.NotImplementedException(); }
    public void AddWebPanel(GameSystem.URLType a0) { throw new System.NotImplementedException(); }
    public bool AutoNowLoading { get; set; }
    public Camera MainCamera { get; set; }
    public void OpenOfflineActionList(bool a0) { throw new System.NotImplementedException(); }
    public int ScreenHeight { get; set; }
    public Vector3 WorldToRootPosition(Vector3 a0, Camera a1) { throw new System.NotImplementedException(); }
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
}
