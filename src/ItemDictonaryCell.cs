/*
 * Draws one dictionary entry through its UserDictInfoDrawer and reports taps to its parent panel.
 */
using UnityEngine;

[RequireComponent(typeof(UserDictInfoDrawer))]
public class ItemDictonaryCell : AbstractListCell
{
    public UserDict Dict { get { return infoDrawer.Dict; } }

    private ItemDictionaryPanel parentPanel;

    private UserDictInfoDrawer infoDrawer = null;

    private void Awake()
    {
        // Fetched in Awake, so Initialize and Dict rely on Awake having run.
        infoDrawer = GetComponent<UserDictInfoDrawer>();
    }

    public void Initialize(ItemDictionaryPanel parentPanel, UserDict dict)
    {
        this.parentPanel = parentPanel;
        infoDrawer.Initialize(dict);
    }
    
    public override void OnClick()
    {
        base.OnClick();
        parentPanel.SelectCell(this);
    }
}
