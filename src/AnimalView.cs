using UnityEngine;

/// <summary>
/// The view of an animal in the area: its model, placed where the animal stands.
/// </summary>
public partial class AnimalView : MonoBehaviour
{
    /// <summary>The animal this view shows.</summary>
    public AnimalData Data { get; private set; }
    /// <summary>The point the camera and the battle cursor aim at.</summary>
    public Transform CenterTarget { get; private set; }
    public bool IsInitialized { get; private set; }
    /// <summary>True once the death animation ran.</summary>
    public bool IsDead { get; private set; }

    protected GameObject model;

    public static AnimalView Create(AnimalData data, Transform parent)
    {
        GameObject viewObject = new GameObject(data.Name ?? ("Animal" + data.AnimalId));
        viewObject.transform.SetParent(parent, false);
        viewObject.transform.localPosition = new Vector3(AreaData.GetAutoMovePositionX(data.NowArea), 0f, AreaData.GetAutoMovePositionY(data.NowArea));
        AnimalView view = data.IsHuman ? viewObject.AddComponent<Human>() : viewObject.AddComponent<AnimalView>();
        view.Data = data;
        data.ViewObject = view;
        view.ReloadModel();
        return view;
    }

    void Awake()
    {
        GameObject center = new GameObject("CenterTarget");
        center.transform.SetParent(transform, false);
        center.transform.localPosition = new Vector3(0f, 1f, 0f);
        CenterTarget = center.transform;
    }

    /// <summary>Loads the animal's model again (after a costume or body change).</summary>
    public void ReloadModel()
    {
        IsInitialized = false;
        string modelName = Data.ModelName;
        GameSystem.Instance.AssetBundleManager.LoadCharacterPrefab(modelName, asset => {
            if (this == null) {
                return;
            }
            if (model != null) {
                Destroy(model);
            }
            GameObject prefab = asset as GameObject;
            model = prefab != null ? Instantiate(prefab) : new GameObject(modelName);
            model.name = modelName;
            model.transform.SetParent(transform, false);
            model.SetActive(!IsDead);
            IsInitialized = true;
            onModelLoaded();
        });
    }

    protected virtual void onModelLoaded()
    {
    }

    public void SetEnableModel(bool enable)
    {
        if (model != null) {
            model.SetActive(enable);
        }
    }

    /// <summary>The animal falls; with hide its model is gone afterwards.</summary>
    public void DieAnimation(bool hide)
    {
        IsDead = true;
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null) {
            animator.SetTrigger("Die");
        }
        if (hide) {
            SetEnableModel(false);
        }
    }
}
