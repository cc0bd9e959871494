/*
 * Shows a guide panel that uses the Shop6 text for the Shop6 category and the gem-buying text for
 * any other category, then plays the opening sound.
 */
using UnityEngine;

/// <summary>ショップの案内（はじめて開いた時の説明）</summary>
public class ShopGuidePanel : AbstractPanel
{
    public void Initialize(MasterLocalNotice.CategoryType category)
    {
        addCommonParts(category == MasterLocalNotice.CategoryType.Shop6 ? SystemText.Shop6.GetText() : SystemText.BuyGem.GetText(), true, true);
        initialize();
        playSE("se_winopen");
    }
}
