/*
 * Wraps a required AnimalModelDrawer on the same object, handing it the costume, accessory, object
 * layer and load callback, and adds text labels for the face and for each accessory type's model
 * name. Model removal and rotation-button calls are forwarded to that drawer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>人の 3D モデル表示: 見た目と服から AnimalModelDrawer でモデルを作る</summary>
[RequireComponent(typeof(AnimalModelDrawer))]
public partial class HumanModelDrawer : MonoBehaviour
{
    private AnimalModelDrawer modelDrawer;
    private AppearanceData appearance;

    public bool IsLoadedModel
    {
        // Stays false until Initialize has fetched the drawer and that drawer reports it has
        // loaded.
        get { return modelDrawer != null && modelDrawer.IsLoaded; }
    }

    public void Initialize(AppearanceData appearance, uint costumeId, AccessoryData accessory, FaceBaseType faceBase, FacePartsType faceParts, Action<AnimalModelDrawer> loaded)
    {
        this.appearance = appearance;
        modelDrawer = GetComponent<AnimalModelDrawer>();
        modelDrawer.Initialize(costumeId, accessory, gameObject.layer, loaded);
        AbstractWidget.AddLabel(transform, "FaceLabel", string.Format("{0} {1}", faceBase, faceParts));
    }

    /// <summary>アクセサリのモデルを付け直す</summary>
    public void LoadAccessoryModel(MasterCostume costume, AccessoryData accessory)
    {
        foreach (AccessoryType type in AccessoryTypeExt.Types)
        {
            AbstractWidget.AddLabel(transform, type + "ModelLabel", accessory.ModelName(type));
        }
    }

    public void RemoveModel()
    {
        if (modelDrawer != null)
        {
            modelDrawer.RemoveModel();
        }
    }

    public void RotationButtonSetActive(bool active)
    {
        // Looks the drawer up directly, so this works even before Initialize runs;
        // RequireComponent keeps the component present.
        GetComponent<AnimalModelDrawer>().RotationButtonSetActive(active);
    }

    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
        RotationButtonSetActive(enabled);
    }
}
