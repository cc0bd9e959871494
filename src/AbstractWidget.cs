/*
 * Base for UI widgets: it builds or reuses named child objects for labels and buttons, wires
 * buttons to methods by name, and finds the root the widget sits under. AddChild is the shared
 * lookup-or-create step that AddButton and AddLabel build on, so calling them again with the same
 * name reuses the existing child instead of stacking new ones. addClickButtons scans the widget's
 * own public methods through reflection and hands each match to AddButton. GetKinsokuText is a
 * separate text helper that moves line-start-forbidden characters back across a newline.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public partial class AbstractWidget : MonoBehaviour
{
    /// <summary>行頭に置かない文字</summary>
    private const string kinsokuChars = "、。，．・：；？！）」』】〕］｝〉》ー…,.:;?!)]}";

    /// <summary>
    /// Cached by Root; with Unity's overloaded null check a destroyed root also reads as null,
    /// which triggers a fresh lookup.
    /// </summary>
    private AbstractRoot root;

    /// <summary>
    /// 禁則処理: 改行の直後に行頭禁則文字が来たら、その文字を前の行へ送る
    /// </summary>
    public static string GetKinsokuText(UILabel label, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder(text);
        // Stops one short of the end because each check reads i + 1. After a swap the newline sits
        // at i + 1, so a run of forbidden characters keeps moving: "ab\n。」c" becomes "ab。\n」c" and
        // then "ab。」\nc".
        for (int i = 0; i < sb.Length - 1; i++)
        {
            if (sb[i] == '\n' && kinsokuChars.IndexOf(sb[i + 1]) >= 0)
            {
                sb[i] = sb[i + 1];
                sb[i + 1] = '\n';
            }
        }
        return sb.ToString();
    }

    /// <summary>プレイヤー</summary>
    public HumanData playerData
    {
        get { return WorldData.PlayerData; }
    }

    /// <summary>SE再生</summary>
    public void playSE(string name)
    {
        GameSystem.Instance.AudioManager.PlaySE(name);
    }

    /// <summary>このウィジェットが置かれたルート</summary>
    public AbstractRoot Root
    {
        get
        {
            if (root == null)
            {
                // Prefers the nearest root among the parents; AbstractRoot.Find is the fallback
                // when the widget is not under one.
                root = GetComponentInParent<AbstractRoot>();
                if (root == null)
                {
                    root = AbstractRoot.Find();
                }
            }
            return root;
        }
    }

    /// <summary>
    /// public な XxxButtonClick() それぞれに、子オブジェクト "XxxButton"（UIButton + UILabel）を用意して結ぶ
    /// </summary>
    protected void addClickButtons(Predicate<string> filter)
    {
        foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            string name = method.Name;
            // Only public, parameterless, void instance methods qualify, and the filter receives
            // the full method name.
            if (name.EndsWith("ButtonClick") && method.ReturnType == typeof(void) && method.GetParameters().Length == 0 && filter(name))
            {
                // For OkButtonClick the child is named OkButton and its label text is Ok.
                string objectName = name.Substring(0, name.Length - "Click".Length);
                AddButton(transform, objectName, name.Substring(0, name.Length - "ButtonClick".Length), this, name);
            }
        }
    }

    /// <summary>ボタンを作る（同名の子があればそれを使う）</summary>
    public static UIButton AddButton(Transform parent, string objectName, string text, MonoBehaviour target, string methodName)
    {
        GameObject buttonObject = AddChild(parent, objectName);
        UIButton button = buttonObject.GetComponent<UIButton>();
        if (button == null)
        {
            button = buttonObject.AddComponent<UIButton>();
        }
        UILabel label = buttonObject.GetComponentInChildren<UILabel>();
        if (label == null)
        {
            label = buttonObject.AddComponent<UILabel>();
        }
        // An existing label keeps its text, so text already set on a reused child wins over the
        // default.
        if (string.IsNullOrEmpty(label.text))
        {
            label.text = text;
        }
        // Wiring only an empty onClick list keeps repeated calls on a reused child from adding the
        // handler twice; a null target leaves the wiring to the caller.
        if (target != null && button.onClick.Count == 0)
        {
            EventDelegate.Add(button.onClick, new EventDelegate(target, methodName));
        }
        return button;
    }

    /// <summary>子オブジェクト（同名の子があればそれ）</summary>
    public static GameObject AddChild(Transform parent, string objectName)
    {
        Transform child = parent.Find(objectName);
        if (child != null)
        {
            return child.gameObject;
        }
        GameObject childObject = new GameObject(objectName);
        childObject.transform.parent = parent;
        return childObject;
    }

    /// <summary>子を外してから壊す（壊れるのはフレームの終わりなので、それまでに同名の子を AddChild しても拾わない）</summary>
    public static void RemoveChild(GameObject child)
    {
        child.transform.parent = null;
        Destroy(child);
    }

    /// <summary>ラベルを作る（同名の子があればそれを使う）</summary>
    public static UILabel AddLabel(Transform parent, string objectName, string text)
    {
        GameObject labelObject = AddChild(parent, objectName);
        UILabel label = labelObject.GetComponent<UILabel>();
        if (label == null)
        {
            label = labelObject.AddComponent<UILabel>();
        }
        // Unlike AddButton, the text is always overwritten here.
        label.text = text;
        return label;
    }
}
