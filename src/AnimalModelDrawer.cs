using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>3D モデルの表示（モデルの読み込みと回転ボタン）</summary>
public partial class AnimalModelDrawer : MonoBehaviour
{
    public GameObject RotationButton;

    private GameObject model;

    public bool IsLoaded
    {
        // True only after the load coroutine has created the child, which is at least one frame
        // after Initialize.
        get { return model != null; }
    }

    /// <param name="costumeId">服</param>
    /// <param name="layer">描くレイヤー</param>
    public void Initialize(uint costumeId, AccessoryData accessory, int layer, Action<AnimalModelDrawer> loaded)
    {
        // Clearing the old model and stopping coroutines first means a load still waiting from an
        // earlier call cannot add a second model or fire a stale callback.
        RemoveModel();
        StopAllCoroutines();
        StartCoroutine(load(costumeId, layer, loaded));
    }

    /// <summary>モデルはバンドルから読むので、出来るのは次のフレーム。出来たら loaded</summary>
    private IEnumerator load(uint costumeId, int layer, Action<AnimalModelDrawer> loaded)
    {
        yield return null;
        model = AbstractWidget.AddChild(transform, "Model");
        model.layer = layer;
        AbstractWidget.AddLabel(model.transform, "CostumeLabel", costumeId.ToString());
        // The callback receives this drawer, so one handler can serve several drawers.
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
            AbstractWidget.RemoveChild(model);
            // Clearing the field makes IsLoaded false and lets RemoveModel be called again with no
            // effect.
            model = null;
        }
    }

    public void RotationButtonSetActive(bool active)
    {
        // The button is a public field that may be left unassigned, so it is checked before use.
        if (RotationButton != null)
        {
            RotationButton.SetActive(active);
        }
    }
}
