/*
 * Main panel for an area, which no close button closes. Buttons and labels are added at run time,
 * each with a callback. A button keeps an isShow test that decides whether it is shown when added
 * and at each RefleshButton. A label keeps a text function that is read when added, every
 * LateUpdate and at each RefleshButton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>エリアのメインパネル: ボタンは後から AddMainButton で加わり、RefleshButton で出し入れする</summary>
public partial class MainPanel : AbstractPanel
{
    private readonly List<KeyValuePair<UIButton, Func<bool>>> mainButtons = new List<KeyValuePair<UIButton, Func<bool>>>();

    /// <summary>メインパネルは閉じない</summary>
    protected override bool isCloseButton
    {
        get { return false; }
    }

    /// <summary>ボタンを加える（isShow が true の間だけ見せる）</summary>
    public UIButton AddMainButton(string objectName, string text, Action click, Func<bool> isShow)
    {
        // The button is made with no target and no method name; the click is wired through onClick
        // below instead.
        UIButton button = AddButton(transform, objectName, text, null, null);
        EventDelegate.Add(button.onClick, () => click());
        mainButtons.Add(new KeyValuePair<UIButton, Func<bool>>(button, isShow));
        // A null isShow means the button is always shown.
        button.gameObject.SetActive(isShow == null || isShow());
        return button;
    }

    private readonly List<KeyValuePair<UILabel, Func<string>>> mainLabels = new List<KeyValuePair<UILabel, Func<string>>>();

    /// <summary>状態を見せるラベルを加える（RefleshButton のたびに text を取り直す）</summary>
    public UILabel AddMainLabel(string objectName, Func<string> text)
    {
        GameObject labelObject = new GameObject(objectName);
        labelObject.transform.SetParent(transform, false);
        UILabel label = labelObject.AddComponent<UILabel>();
        // The text is read once now, so the label is filled before the first LateUpdate.
        label.text = text();
        mainLabels.Add(new KeyValuePair<UILabel, Func<string>>(label, text));
        return label;
    }

    /// <summary>ラベルは毎フレーム今の状態に</summary>
    void LateUpdate()
    {
        foreach (KeyValuePair<UILabel, Func<string>> pair in mainLabels)
        {
            pair.Key.text = pair.Value();
        }
    }

    /// <summary>各ボタンを出すかどうかを今の状態で決め直す</summary>
    public void RefleshButton()
    {
        // Labels are brought up to date first, then each button's visibility is decided again.
        LateUpdate();
        foreach (KeyValuePair<UIButton, Func<bool>> pair in mainButtons)
        {
            pair.Key.gameObject.SetActive(pair.Value == null || pair.Value());
        }
    }
}
