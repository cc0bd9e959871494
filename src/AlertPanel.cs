/*
 * Builds a confirmation dialog from a message, an optional title and a list of button
 * descriptions, creating or reusing one named child per button. Each button's click runs press for
 * its own description, which may close the panel and then sends the named message to the target
 * object. The shorter ButtonParam constructors close on press and use the green foot button
 * sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 確認のアラート: 押したボタンは、そのボタンの相手の名前のメソッドを呼ぶ（SendMessage）
/// </summary>
public partial class AlertPanel : AbstractPanel
{
    public partial class ButtonParam
    {
        public string Text;
        public GameObject Target;
        public string MethodName;
        public bool IsClose;
        public AtlasImage Sprite;

        public ButtonParam(string text, GameObject target, string methodName, bool isClose, AtlasImage sprite)
        {
            Text = text;
            Target = target;
            MethodName = methodName;
            IsClose = isClose;
            Sprite = sprite;
        }

        public ButtonParam(string text, GameObject target, string methodName)
            : this(text, target, methodName, true, AtlasImage.button_foot_green)
        {
        }

        public ButtonParam(string text)
            : this(text, null, null, true, AtlasImage.button_foot_green)
        {
        }
    }

    public UILabel TitleLabel;
    public UILabel MessageLabel;

    /// <summary>アラートの種類</summary>
    public AbstractRoot.AlertType Type { get; private set; }

    public void Initialize(AbstractRoot.AlertType type, string message, ButtonParam[] buttons, string title, bool isPlaySE)
    {
        Type = type;
        TitleLabel = AddLabel(transform, "TitleLabel", title);
        TitleLabel.gameObject.SetActive(!string.IsNullOrEmpty(title));
        MessageLabel = AddLabel(transform, "MessageLabel", message);
        // param is declared inside the loop, so each click lambda captures its own description.
        for (int i = 0; i < buttons.Length; i++)
        {
            ButtonParam param = buttons[i];
            // Passing no target keeps AddButton from wiring anything; the lambda below is the
            // handler.
            UIButton button = AddButton(transform, buttonName(param, i), param.Text, null, null);
            button.normalSprite = param.Sprite.GetName();
            EventDelegate.Add(button.onClick, () => press(param));
        }
        base.initialize();
        if (isPlaySE)
        {
            playSE("se_winopen");
        }
    }

    /// <summary>答えはボタンで選ぶので、共通の閉じるボタンは無い</summary>
    protected override bool isCloseButton
    {
        get { return false; }
    }

    private static string buttonName(ButtonParam param, int index)
    {
        string name = string.IsNullOrEmpty(param.MethodName) ? "CloseButtonClick" : param.MethodName;
        // Strips a trailing Click and appends the index after the first button: YesButtonClick at
        // index 1 becomes YesButton1, and a button with no method at index 0 becomes CloseButton.
        return (name.EndsWith("Click") ? name.Substring(0, name.Length - "Click".Length) : name) + (index == 0 ? "" : index.ToString());
    }

    /// <summary>押したボタン: 閉じて、相手のメソッドを名前で呼ぶ</summary>
    private void press(ButtonParam param)
    {
        if (param.IsClose)
        {
            // Closing is requested before the message is sent, so the receiver runs after the
            // panel has been asked to close.
            Close();
        }
        if (param.Target != null && !string.IsNullOrEmpty(param.MethodName))
        {
            param.Target.SendMessage(param.MethodName);
        }
    }
}
