/*
 * Base for panels. initialize gives a top-level panel the next drawing depth and a click-blocking
 * mask, turns its public XxxButtonClick and OnValueChangeXxx methods into button and pull-down
 * handlers, and enables it. A nested panel has IsInitializedDepth set before this, so it keeps its
 * parent's depth and gets neither a mask nor a working close button. Close clears closeDelegate
 * before destroying the object and calls it afterwards. The panel also offers a loading overlay,
 * alpha fades run as a coroutine, and shared button sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AbstractPanel : AbstractWidget
{
    public delegate void CloseDelegate();

    /// <summary>閉じた時に呼ぶ処理</summary>
    protected CloseDelegate closeDelegate;

    /// <summary>
    /// Static and shared by every panel, and it only grows, so each new top-level panel draws above
    /// all earlier ones: the first gets depth 10, the second 20, and so on.
    /// </summary>
    private static int depthCounter;
    private bool panelEnabled = true;
    private ToggleController toggle;
    private GameObject nowLoadingObject;
    private UISprite maskSprite;
    private Action maskAction;

    /// <summary>深度を設定済みか（入れ子のパネルは初期化前に true にして、親の深度のまま使う）</summary>
    public bool IsInitializedDepth { get; set; }

    /// <summary>フェード中か</summary>
    public bool IsFade { get; private set; }

    /// <summary>ロード表示中か</summary>
    public bool isNowLoading
    {
        get { return nowLoadingObject != null; }
    }

    /// <summary>パネルの有効／無効（無効の間はボタンが効かない）</summary>
    public bool PanelEnabled
    {
        get { return panelEnabled; }
        set { setPanelEnabled(value); }
    }

    /// <summary>
    /// Finds or adds a ToggleController on first use and caches it.
    /// </summary>
    protected ToggleController toggleController
    {
        get
        {
            if (toggle == null)
            {
                toggle = GetComponent<ToggleController>();
                if (toggle == null)
                {
                    toggle = gameObject.AddComponent<ToggleController>();
                }
            }
            return toggle;
        }
    }

    protected virtual bool isEnableButtons
    {
        get { return panelEnabled; }
    }

    /// <summary>共通の閉じるボタンを置くか</summary>
    protected virtual bool isCloseButton
    {
        get { return true; }
    }

    /// <summary>初期化: 深度、マスク、ボタン</summary>
    protected virtual void initialize()
    {
        // Read before IsInitializedDepth is set below, so the close-button filter knows whether
        // this call did the top-level set-up.
        bool isTopPanel = !IsInitializedDepth;
        if (isTopPanel)
        {
            UIPanel uiPanel = GetComponent<UIPanel>();
            if (uiPanel != null)
            {
                uiPanel.depth = ++depthCounter * 10;
            }
            IsInitializedDepth = true;
            addMaskCollider();
        }
        // Every click method becomes a button except CloseButtonClick, which only a top-level
        // panel whose isCloseButton is true gets.
        addClickButtons(name => name != "CloseButtonClick" || (isTopPanel && isCloseButton));
        addPullDownChanges();
        setPanelEnabled(true);
    }

    /// <summary>UIPopupList の欄 Xxx に、雛形のように public な OnValueChangeXxx() を結ぶ</summary>
    private void addPullDownChanges()
    {
        foreach (System.Reflection.FieldInfo field in GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
        {
            // Only public UIPopupList fields that hold a list are used; the method must be public,
            // take no parameters and be named after the field, e.g. a field Sort binds
            // OnValueChangeSort().
            UIPopupList pullDown = field.FieldType == typeof(UIPopupList) ? (UIPopupList)field.GetValue(this) : null;
            System.Reflection.MethodInfo method = GetType().GetMethod("OnValueChange" + field.Name, Type.EmptyTypes);
            // Lists that already have change handlers are left alone, so running initialize again
            // adds no second handler.
            if (pullDown != null && method != null && pullDown.onChange.Count == 0)
            {
                EventDelegate.Add(pullDown.onChange, new EventDelegate(this, method.Name));
            }
        }
    }

    /// <summary>タイトルと閉じるボタン、枠（isFrame）と背景（isBackGround）</summary>
    public void addCommonParts(string title, bool isFrame = false, bool isBackGround = false)
    {
        AddLabel(transform, "TitleLabel", title);
        // The button calls CloseButtonClick, so it does nothing while buttons are disabled.
        AddButton(transform, "CloseButton", SystemTextExt.GetText(SystemText.Close), this, "CloseButtonClick");
        if (isFrame)
        {
            AddChild(transform, "Frame").AddComponent<UISprite>().spriteName = "window_frame";
        }
        if (isBackGround)
        {
            AddChild(transform, "BackGround").AddComponent<UISprite>().spriteName = "window_bg";
        }
    }

    /// <summary>後ろを触らせないマスク</summary>
    protected virtual void addMaskCollider()
    {
        addMaskCollider(UnityUtility.MakeColor(0x00, 0x00, 0x00, 128), null);
    }

    public void addMaskColliderBlack()
    {
        addMaskCollider(new Color(0f, 0f, 0f, 1f), null);
    }

    /// <summary>マスク: 触ると action を呼ぶ</summary>
    public void addMaskCollider(Color color, Action action)
    {
        // The sprite and button are added only when missing, so calling this again on the same
        // object recolours the mask and swaps the action without adding a second click handler.
        GameObject maskObject = AddChild(transform, "MaskCollider");
        maskSprite = maskObject.GetComponent<UISprite>();
        if (maskSprite == null)
        {
            maskSprite = maskObject.AddComponent<UISprite>();
        }
        maskSprite.spriteName = "mask";
        maskSprite.color = color;
        maskAction = action;
        UIButton button = maskObject.GetComponent<UIButton>();
        if (button == null)
        {
            button = maskObject.AddComponent<UIButton>();
            // The handler is bound by method name, and maskColliderClick reads maskAction at click
            // time; with a null action a click does nothing and the mask only blocks touches.
            EventDelegate.Add(button.onClick, new EventDelegate(this, "maskColliderClick"));
        }
    }

    private void maskColliderClick()
    {
        if (maskAction != null)
        {
            maskAction();
        }
    }

    public Color GetMaskColliderColor()
    {
        // Color.clear when no mask has been made yet.
        return maskSprite == null ? Color.clear : maskSprite.color;
    }

    public void SetMaskColliderColor(Color color)
    {
        if (maskSprite != null)
        {
            maskSprite.color = color;
        }
    }

    protected virtual void setPanelEnabled(bool enabled)
    {
        panelEnabled = enabled;
    }

    public void addNowLoadingPanel()
    {
        addNowLoadingPanel(UnityUtility.MakeColor(0x00, 0x00, 0x00, 128), Vector3.zero);
    }

    /// <summary>ロード表示（色と位置）</summary>
    public void addNowLoadingPanel(Color color, Vector3 position)
    {
        // One overlay per panel: later calls only move it and change its colour.
        if (nowLoadingObject == null)
        {
            nowLoadingObject = AddChild(transform, "NowLoading");
            AddLabel(nowLoadingObject.transform, "NowLoadingLabel", "Now Loading...");
        }
        nowLoadingObject.transform.localPosition = position;
        UISprite sprite = nowLoadingObject.GetComponent<UISprite>();
        if (sprite == null)
        {
            sprite = nowLoadingObject.AddComponent<UISprite>();
        }
        sprite.color = color;
    }

    public void removeNowLoadingPanel()
    {
        if (nowLoadingObject != null)
        {
            // Hidden first because Destroy takes effect later; the field is cleared so
            // isNowLoading turns false at once.
            nowLoadingObject.SetActive(false);
            Destroy(nowLoadingObject);
            nowLoadingObject = null;
        }
    }

    /// <summary>フェードイン（透明から表示へ）</summary>
    public void FadeIn(FadeFinishDelegate fadeFinishDelegate, float duration)
    {
        StartCoroutine(fade(0f, 1f, duration, fadeFinishDelegate));
    }

    /// <summary>
    /// Alpha moves in a straight line with time, e.g. 0 to 1 over 0.5 s gives 0.5 at 0.25 s; after
    /// the loop it is set exactly to the end value, and a duration of zero or less skips straight
    /// to that end value.
    /// </summary>
    protected IEnumerator fade(float from, float to, float duration, FadeFinishDelegate fadeFinishDelegate)
    {
        IsFade = true;
        for (float time = 0f; time < duration; time += Time.deltaTime)
        {
            setAlpha(from + (to - from) * time / duration);
            yield return null;
        }
        setAlpha(to);
        IsFade = false;
        if (fadeFinishDelegate != null)
        {
            fadeFinishDelegate();
        }
    }

    protected virtual void setAlpha(float alpha)
    {
        UIPanel uiPanel = GetComponent<UIPanel>();
        if (uiPanel != null)
        {
            uiPanel.alpha = alpha;
        }
    }

    /// <summary>閉じる: closeDelegate を呼んで破棄</summary>
    public virtual void Close()
    {
        // The delegate is copied and cleared before the object is destroyed, so it is called at
        // most once, even if Close is reached again from within it.
        CloseDelegate closed = closeDelegate;
        closeDelegate = null;
        gameObject.SetActive(false);
        Destroy(gameObject);
        if (closed != null)
        {
            closed();
        }
    }

    public virtual void CloseButtonClick()
    {
        // While the panel's buttons are disabled, the click is ignored, with no sound and no
        // close.
        if (isEnableButtons)
        {
            playSE("se_cancel");
            Close();
        }
    }

    /// <summary>アラートの閉じるボタン</summary>
    protected virtual void alertCloseButtonClick()
    {
        playSE("se_cancel");
    }

    /// <summary>アラートのOKボタン</summary>
    protected virtual void alertOKButtonClick()
    {
        playSE("se_ok");
    }

    /// <summary>プロフィールを開く</summary>
    public void openProfilePanel(HumanData human)
    {
        // The profile panel is opened with no close callback.
        Root.AddProfilePanel(human, null);
        playSE("se_ok");
    }
}
