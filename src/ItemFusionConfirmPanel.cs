/*
 * Confirms fusing or cooking an item from materials. ItemFusionInfoDrawer holds the state, such as
 * material availability, count, maximum and read-only mode, and this panel reads all of it through
 * the properties below. Initialize sets up the drawer and widget transparency, and reflesh updates
 * the message and button after each count change. Confirming passes the recipe, place and count to
 * the delegate once and closes.
 */
using UnityEngine;

[RequireComponent(typeof(ItemFusionInfoDrawer))]
public class ItemFusionConfirmPanel : AbstractPanel
{
    public UILabel MessageLabel = null;
    public UIButton FusionButton = null;
    public GameObject NumInputObject = null;
    public UIWidget[] SemiTransWidgets = null;

    protected FusionDelegate fusionDelegate = null;

    private FusionPlace place;

    private ItemFusionInfoDrawer infoDrawer = null;

    private MasterItemFusion itemFusion = null;

    // 素材のアイテムがあるかどうか
    private bool isHaveMaterialItem { get { return infoDrawer.IsHaveMaterialItem; } }
    // 合成数
    private int fusionCount { get { return infoDrawer.FusionCount; } }
    // 合成できる最大数
    private int fusionMax { get { return infoDrawer.FusionMax; } }
    // スタック制限のため合成できない状態かどうか
    private bool isLimitStackItem { get { return infoDrawer.IsLimitStackItem; } }
    // あらかじめ所有数を調べるだけの状態かどうか
    private bool isReadOnly { get { return infoDrawer.IsReadOnly; } }
    // ボタンが活性になるかどうか
    private bool isFusion { get { return infoDrawer.isFusion; } }

    private void Awake()
    {
        infoDrawer = GetComponent<ItemFusionInfoDrawer>();
    }

    public void Initialize(MasterItemFusion itemFusion, FusionDelegate fusionDelegate, FusionPlace place, bool isReadOnly)
    {
        this.itemFusion = itemFusion;
        this.fusionDelegate = fusionDelegate;
        this.place = place;

        base.initialize();
        // The drawer must be initialized before isFusion is read below, because that value comes
        // from it.
        infoDrawer.Initialize(itemFusion, isReadOnly);
        if (NumInputObject != null)
        {
            NumInputObject.SetActive(isFusion);
        }
        foreach (UIWidget widget in SemiTransWidgets)
        {
            if (widget != null)
            {
                // Read-only hides these widgets with alpha 0; otherwise they are opaque when
                // fusion is possible and half transparent when it is not.
                widget.alpha = !isReadOnly ? (isFusion ? 1f : 0.5f) : 0f;
            }
        }
        reflesh();
    }

    private void reflesh()
    {
        if (MessageLabel != null)
        {
            if (!isReadOnly)
            {
                if (isFusion)
                {
                    // The Kitchen place gets its own confirmation text.
                    MessageLabel.text = place != FusionPlace.Kitchen ? SystemText.ItemFusionMakeConfirmMessage.GetText() : SystemText.KitchenMakeConfirmMessage.GetText();
                    MessageLabel.color = AbstractRoot.DefaultTextColor;
                }
                else
                {
                    // When both apply, the stack limit message is shown rather than the material
                    // shortage.
                    if (isLimitStackItem)
                    {
                        MessageLabel.text = SystemText.WarningItemLimit.GetText();
                    }
                    else if (!isHaveMaterialItem)
                    {
                        MessageLabel.text = SystemText.ItemFusionMaterialShortage.GetText();
                    }
                    MessageLabel.color = AbstractRoot.WarningTextColor;
                }
            }
            else
            {
                MessageLabel.text = null;
            }
        }

        if (FusionButton != null)
        {
            if (!isReadOnly)
            {
                // Needs fusion to be possible and a count above 0; read-only mode hides the button
                // instead.
                NGUIUtility.UIButtonSetEnabled(FusionButton, isFusion && fusionCount > 0);
            }
            else
            {
                FusionButton.gameObject.SetActive(false);
            }
        }
    }

    public void NumInputButtonClick()
    {
        // Bounds the input by fusionMax; the chosen count goes back to the drawer in
        // inputFinished.
        Root.AddNumInputPanel(NumInputPanel.Mode.ItemFusion, 0, fusionCount, fusionMax, 0, 0, inputFinished);
        playSE("se_ok");
    }

    private void inputFinished(int count)
    {
        infoDrawer.SetFusionCount(count);
        reflesh();
    }

    public void FusionButtonClick()
    {
        if (!isReadOnly)
        {
            if (fusionDelegate != null)
            {
                fusionDelegate(itemFusion, place, fusionCount);
                // Cleared after one call so a second click does not fuse again.
                fusionDelegate = null;
            }
            Close();
        }
    }

    public delegate void FusionDelegate(MasterItemFusion itemFusion, FusionPlace place, int count);
}
