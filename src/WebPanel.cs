using UnityEngine;

/// <summary>ウェブページの表示（項目の説明、特定商取引の表記）</summary>
public class WebPanel : AbstractPanel
{
    public void Initialize(GameSystem.URLType type)
    {
        addCommonParts(type.ToString(), true, true);
        initialize();
        playSE("se_winopen");
    }
}
