using UnityEngine;

/// <summary>
/// The view of a human: besides the model it shows the hand item, hair colour and accessories,
/// and plays the actions the bag starts (eating lunch, putting an item down, zone actions).
/// </summary>
public partial class Human : AnimalView
{
    /// <summary>Seconds an action lasts.</summary>
    const float actionTime = 2f;

    private GameObject handItem;
    private float actionLeft;

    public HumanData Owner { get { return (HumanData)Data; } }
    /// <summary>The item shown in the hand (0: none).</summary>
    public uint HandItemId { get; private set; }
    public int HairColor { get; private set; }
    /// <summary>The action that plays now, or null.</summary>
    public string CurrentAction { get; private set; }
    /// <summary>The zone the human stands in (mine, herb field, feed place), if any.</summary>
    public WorldData.Tag? StayZone { get; set; }

    /// <summary>An item can be put down while no other action plays.</summary>
    public bool IsCanPutItemAction { get { return CurrentAction == null && HandItemId != 0; } }

    protected override void onModelLoaded()
    {
        UpdateHairColor();
        ReloadAccessoryModel();
        UpdateHandItem();
    }

    void Update()
    {
        if (CurrentAction != null) {
            actionLeft -= Time.deltaTime;
            if (actionLeft <= 0f) {
                if (CurrentAction == "EatLunch") {
                    Owner.UseItem(Owner.HandItem.Item);
                }
                CurrentAction = null;
            }
        }
    }

    public void ReloadAccessoryModel()
    {
        foreach (AccessoryType type in AccessoryTypeExt.Types) {
            Transform old = transform.Find(type.ToString());
            if (old != null) {
                Destroy(old.gameObject);
            }
            if (Owner.IsShowAccessory(type)) {
                string name = Owner.Accessory.ModelName(type);
                GameObject part = new GameObject(type.ToString());
                part.transform.SetParent(transform, false);
                GameSystem.Instance.AssetBundleManager.LoadAccessoryPrefab(name, asset => { });
            }
        }
    }

    public void UpdateHairColor()
    {
        HairColor = Owner.Appearance.CustomHairColor;
    }

    public void UpdateHandItem()
    {
        uint id = Owner.HandItemId;
        if (id == HandItemId) {
            return;
        }
        clearHandItem();
        HandItemId = id;
        if (id != 0) {
            handItem = new GameObject("HandItem_" + id);
            handItem.transform.SetParent(transform, false);
        }
    }

    /// <summary>The hand item is put away: out of the owner's hand and off the model.</summary>
    public void RemoveHandItem()
    {
        Owner.RemoveHandItem(false);
        clearHandItem();
    }

    private void clearHandItem()
    {
        if (handItem != null) {
            Destroy(handItem);
            handItem = null;
        }
        HandItemId = 0;
    }

    public bool IsStayZoneTag(WorldData.Tag tag)
    {
        return StayZone.HasValue && StayZone.Value == tag;
    }

    public void StartEatLunchAction()
    {
        startAction("EatLunch");
    }

    public void StartPutItemAction()
    {
        startAction("PutItem");
    }

    public void ZoneAction(WorldData.Tag tag)
    {
        startAction(tag.ToString());
    }

    private void startAction(string action)
    {
        CurrentAction = action;
        actionLeft = actionTime;
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null) {
            animator.SetTrigger(action);
        }
    }
}
