using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>3D モデルの表示（モデルの読み込みと回転ボタン）</summary>
public partial class AnimalModelDrawer : MonoBehaviour
{
    public GameObject RotationButton;

    private GameObject model;

    public bool IsLoaded
    {
        get { return model != null; }
    }

    /// <param name="costumeId">服</param>
    /// <param name="layer">描くレイヤー</param>
    public void Initialize(uint costumeId, AccessoryData accessory, int layer, Action<AnimalModelDrawer> loaded)
    {
        RemoveModel();
        model = AbstractWidget.AddChild(transform, "Model");
        model.layer = layer;
        AbstractWidget.AddLabel(model.transform, "CostumeLabel", costumeId.ToString());
        if (loaded != null)
        {
            loaded(this);
        }
    }

    /// <summary>ガチャのポーズ</summary>
    public void PlayGachaPoseMotion()
    {
        if (model != null)
        {
            AbstractWidget.AddLabel(model.transform, "MotionLabel", "gacha_pose");
        }
    }

    public void RemoveModel()
    {
        if (model != null)
        {
            model.SetActive(false);
            Destroy(model);
            model = null;
        }
    }

    public void RotationButtonSetActive(bool active)
    {
        if (RotationButton != null)
        {
            RotationButton.SetActive(active);
        }
    }
}
