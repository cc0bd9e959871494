// Part of the replacement for the NGUI widget kit: buttons, toggles, inputs, popup lists, scroll views, grids, tables, UICamera, NGUITools.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Imitates NGUI's controls with their public members and simplest state changes only. Colours,
/// sprite names, alphas, values and positions change at once, and nothing draws, tweens, plays
/// sound or reads pointer input. Each control's event list runs through EventDelegate.Execute while
/// that class's static current points at the sender. UICamera.Click sends OnSelect, OnPress and
/// OnClick by SendMessage, the same messages the controls here answer.
/// </summary>
public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }
    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;
    protected Color mDefaultColor = Color.white;
    protected bool mInitDone;
    protected State mState = State.Normal;
    protected UIWidget mWidget;

    public State state { get => mState; set => SetState(value, false); }
    public Color defaultColor { get { if (!mInitDone) OnInit(); return mDefaultColor; } set { if (!mInitDone) OnInit(); mDefaultColor = value; if (mState == State.Normal) ApplyColor(value); } }
    public virtual bool isEnabled { get => enabled; set => enabled = value; }
    protected virtual void Awake() { if (!mInitDone) OnInit(); }
    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (mWidget != null) mDefaultColor = mWidget.color;
    }
    /// <summary>
    /// The instant argument is ignored and the widget's colour is set at once, whereas NGUI's
    /// UIButtonColor tweens to the new colour over duration seconds unless instant is true.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        mState = state;
        ApplyColor(state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor);
    }
    void ApplyColor(Color c) { if (mWidget != null) mWidget.color = c; }
    public void ResetDefaultColor() => defaultColor = mDefaultColor;
    public void CacheDefaultColor() { if (!mInitDone) OnInit(); }
    public void UpdateColor(bool instant) => SetState(mState, instant);
    protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }
    protected virtual void OnHover(bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false); }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public bool dragHighlight;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool pixelSnap;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] string mNormalSprite;
    [NonSerialized] UISprite mSprite;
    [NonSerialized] bool mDisabled;

    /// <summary>False: the button shows its disabled look and a click does nothing.</summary>
    public override bool isEnabled
    {
        get { if (!enabled || mDisabled) return false; var col = GetComponent<Collider>(); return col == null || col.enabled; }
        set
        {
            if (isEnabled == value && mDisabled == !value) return;
            mDisabled = !value;
            var col = GetComponent<Collider>(); if (col != null) col.enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }
    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set { if (!mInitDone) OnInit(); mNormalSprite = value; if (mSprite != null && mState == State.Normal) mSprite.spriteName = value; }
    }
    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
    }
    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        if (mSprite == null) return;
        string s = state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : null;
        mSprite.spriteName = string.IsNullOrEmpty(s) ? mNormalSprite : s;
    }
    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try { EventDelegate.Execute(onClick); }
            finally { current = null; }
        }
    }
}

public class UIToggle : UIWidgetContainer
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;
    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public bool optionCanBeNone;
    /// <summary>
    /// Ignored here: Set switches activeSprite's alpha straight to 0 or 1, whereas NGUI fades it
    /// unless this flag is set.
    /// </summary>
    public bool instantTween;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool mIsActive = true;
    bool mStarted;
    public bool value { get => mStarted ? mIsActive : startsActive; set { if (!mStarted) startsActive = value; else if (group == 0 || value || optionCanBeNone || !mStarted) Set(value); } }
    public bool isChecked { get => value; set => this.value = value; }
    public bool isColliderEnabled { get { var c = GetComponent<Collider>(); return c == null || c.enabled; } }
    public static UIToggle GetActiveToggle(int group) => list.FirstOrDefault(t => t != null && t.group == group && t.mIsActive);
    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive, false);
    }
    void OnClick() { if (enabled && isColliderEnabled && UICamera.currentTouchID != -2) value = !value; }
    public void Set(bool state, bool notify = true)
    {
        if (!mStarted) { mIsActive = state; startsActive = state; if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f; return; }
        if (mIsActive == state) return;
        if (group != 0 && state)
            foreach (var t in list.ToArray()) if (t != this && t != null && t.group == group) t.Set(false);
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        if (notify && current == null)
        {
            var tog = current; current = this;
            try { EventDelegate.Execute(onChange); } finally { current = tog; }
        }
    }
}

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public enum OnReturnKey { Default, Submit, NewLine }
    public delegate char OnValidate(string text, int charIndex, char addedChar);
    public static UIInput current;
    public static UIInput selection;
    public UILabel label;
    public InputType inputType;
    public OnReturnKey onReturnKey;
    public KeyboardType keyboardType;
    public bool hideInput;
    public Validation validation;
    public int characterLimit;
    public string savedAs;
    public Color activeTextColor = Color.white;
    public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
    public Color selectionColor = new Color(1f, 223f / 255f, 141f / 255f, 0.5f);
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnValidate onValidate;
    [SerializeField] protected string mValue;
    [NonSerialized] protected string mDefaultText = "";
    [NonSerialized] bool mInit;

    public string defaultText { get { Init(); return mDefaultText; } set { Init(); mDefaultText = value ?? ""; UpdateLabel(); } }
    public string value
    {
        get { Init(); return mValue ?? ""; }
        set
        {
            Init();
            value = Validate(value ?? "");
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (mValue == value) { UpdateLabel(); return; }
            mValue = value;
            if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, mValue);
            UpdateLabel();
            ExecuteOnChange();
        }
    }
    [Obsolete("Use UIInput.value instead")] public string text { get => value; set => this.value = value; }
    public bool isSelected { get => selection == this; set { if (!value) { if (selection == this) selection = null; } else selection = this; } }
    public bool isEmpty => string.IsNullOrEmpty(mValue);
    /// <summary>
    /// These three are plain stored numbers here and move no caret or selection, unlike NGUI, where
    /// setting them on the selected input moves its caret.
    /// </summary>
    public int cursorPosition { get; set; }
    public int selectionStart { get; set; }
    public int selectionEnd { get; set; }
    void Init()
    {
        if (mInit) return;
        mInit = true;
        if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
        if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) mValue = PlayerPrefs.GetString(savedAs);
    }
    protected virtual void Start() { Init(); UpdateLabel(); }
    /// <summary>
    /// Only Integer, Float, Alphanumeric and Username filter characters here; Name and Filename let
    /// everything through, while NGUI's UIInput also filters those two.
    /// </summary>
    string Validate(string s)
    {
        if (validation == Validation.None && onValidate == null) return s;
        var sb = new System.Text.StringBuilder();
        foreach (var ch in s)
        {
            char c = onValidate != null ? onValidate(sb.ToString(), sb.Length, ch) : ch;
            if (validation == Validation.Integer && !(char.IsDigit(c) || (c == '-' && sb.Length == 0))) c = '\0';
            else if (validation == Validation.Float && !(char.IsDigit(c) || c == '.' || (c == '-' && sb.Length == 0))) c = '\0';
            else if (validation == Validation.Alphanumeric && !char.IsLetterOrDigit(c)) c = '\0';
            else if (validation == Validation.Username) c = char.IsLetterOrDigit(c) || c == '_' || c == '-' ? char.ToLowerInvariant(c) : '\0';
            if (c != '\0') sb.Append(c);
        }
        return sb.ToString();
    }
    public void UpdateLabel()
    {
        if (label == null) return;
        string v = mValue ?? "";
        if (string.IsNullOrEmpty(v)) label.text = mDefaultText;
        else label.text = inputType == InputType.Password ? new string('*', v.Length) : v;
    }
    protected void ExecuteOnChange()
    {
        if (current != null || !EventDelegate.IsValid(onChange)) return;
        current = this;
        try { EventDelegate.Execute(onChange); } finally { current = null; }
    }
    /// <summary>What pressing Return does: runs onSubmit with UIInput.current set.</summary>
    public void Submit()
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onSubmit); } finally { current = null; }
        SaveToPlayerPrefs(mValue);
    }
    public void SaveToPlayerPrefs(string val) { if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, val ?? ""); }
    public void RemoveFocus() => isSelected = false;
    public void SaveValue() => SaveToPlayerPrefs(mValue);
    public void LoadValue() { if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) value = PlayerPrefs.GetString(savedAs); }
    protected virtual void OnSelect(bool isSelected) { this.isSelected = isSelected; }
    protected virtual void OnClick() { isSelected = true; }
}

public class UIPopupList : UIWidgetContainer
{
    public enum Position { Auto, Above, Below }
    public enum OpenOn { ClickOrTap, RightClick, DoubleClick, Manual }
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public Position position;
    public OpenOn openOn;
    public int fontSize = 16;
    public bool isAnimated = true;
    public bool isLocalized;
    public Color textColor = Color.white;
    public Color backgroundColor = Color.white;
    public Color highlightColor = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UILabel textLabel;
    [SerializeField] protected string mSelectedItem;
    [NonSerialized] bool mOpen;

    /// <summary>Setting it fires onChange with UIPopupList.current set (as NGUI does, even for the same value).</summary>
    public string value
    {
        get => mSelectedItem;
        set
        {
            mSelectedItem = value;
            if (mSelectedItem == null) return;
            if (textLabel != null) textLabel.text = mSelectedItem;
            TriggerCallbacks();
        }
    }
    [Obsolete("Use 'value' instead")] public string selection { get => value; set => this.value = value; }
    public object data { get { int i = items.IndexOf(mSelectedItem); return i > -1 && i < itemData.Count ? itemData[i] : null; } }
    public bool isOpen => mOpen;
    public bool isValid => items.Count > 0;
    public bool isColliderEnabled { get { var c = GetComponent<Collider>(); return c == null || c.enabled; } }
    protected void TriggerCallbacks()
    {
        if (current == this) return;
        var old = current; current = this;
        try { EventDelegate.Execute(onChange); } finally { current = old; }
    }
    public void Clear() { items.Clear(); itemData.Clear(); }
    public void AddItem(string text) { items.Add(text); itemData.Add(null); }
    public void AddItem(string text, object data) { items.Add(text); itemData.Add(data); }
    public void RemoveItem(string text) { int i = items.IndexOf(text); if (i != -1) { items.RemoveAt(i); if (i < itemData.Count) itemData.RemoveAt(i); } }
    public void RemoveItemByData(object data) { int i = itemData.IndexOf(data); if (i != -1) { itemData.RemoveAt(i); if (i < items.Count) items.RemoveAt(i); } }
    /// <summary>
    /// Only sets the open flag: no list of items is built or shown, so nothing can be picked by
    /// pointer, unlike NGUI, which creates the popup's widgets under a panel.
    /// </summary>
    public void Show() { if (enabled && isValid) mOpen = true; }
    public void Close() { mOpen = false; }
    /// <summary>
    /// Empty in this stub; NGUI closes the open popup list that the given object belongs to.
    /// </summary>
    public static void Close(GameObject go) { }
    protected virtual void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem)) { if (items.Count > 0) value = items[0]; }
        else { var s = mSelectedItem; mSelectedItem = null; value = s; }
    }
    protected virtual void OnClick() { if (openOn == OpenOn.ClickOrTap) { if (mOpen) Close(); else Show(); } }
}

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
    public delegate void OnDragFinished();
    public static UIProgressBar current;
    public OnDragFinished onDragFinished;
    public Transform thumb;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;
    public FillDirection fillDirection { get; set; }
    public UIWidget foregroundWidget { get => mFG; set => mFG = value; }
    public float value
    {
        get => numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue;
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            if (mFG is UIBasicSprite s && s.type == UIBasicSprite.Type.Filled) s.fillAmount = this.value;
            if (current == null) { current = this; try { EventDelegate.Execute(onChange); } finally { current = null; } }
        }
    }
    public float alpha { get => mFG != null ? mFG.alpha : 1f; set { if (mFG != null) mFG.alpha = value; } }
    /// <summary>
    /// Empty here, while NGUI redraws the foreground and moves the thumb. Here only a Filled
    /// UIBasicSprite foreground follows the value, through fillAmount in the setter, and thumb and
    /// fillDirection are never used.
    /// </summary>
    public void ForceUpdate() { }
}
public class UISlider : UIProgressBar { [Obsolete] public float sliderValue { get => value; set => this.value = value; } }
public class UIScrollBar : UISlider { public float barSize { get; set; } = 1f; public float scrollValue { get => value; set => this.value = value; } }

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }
    public delegate void OnDragNotification();
    public static List<UIScrollView> list = new List<UIScrollView>();
    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public bool smoothDragStart = true;
    public bool iOSDragEmulation = true;
    public float scrollWheelFactor = 0.25f;
    public float momentumAmount = 35f;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public Vector2 contentPivot;
    public OnDragNotification onDragStarted, onDragFinished, onMomentumMove, onStoppedMoving;
    public UICenterOnChild centerOnChild;
    [NonSerialized] UIPanel mPanel;
    [NonSerialized] Vector3 startPos;
    [NonSerialized] bool startKept;
    [NonSerialized] Bounds mBounds;
    [NonSerialized] bool mCalculatedBounds;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    /// <summary>
    /// Always false here, since no touch drags the content; NGUI reports true while a drag is in
    /// progress.
    /// </summary>
    public bool isDragging => false;
    public Vector3 currentMomentum { get; set; }
    public bool canMoveHorizontally => movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f);
    public bool canMoveVertically => movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f);
    public bool shouldMoveHorizontally => canMoveHorizontally && bounds.size.x > (panel != null ? panel.GetViewSize().x : 0);
    public bool shouldMoveVertically => canMoveVertically && bounds.size.y > (panel != null ? panel.GetViewSize().y : 0);
    /// <summary>Box around the local positions of the content's widgets (each widget's size around its position).</summary>
    public Bounds bounds
    {
        get
        {
            if (mCalculatedBounds) return mBounds;
            mCalculatedBounds = true;
            var ws = GetComponentsInChildren<UIWidget>();
            if (ws.Length == 0) return mBounds = new Bounds(Vector3.zero, Vector3.zero);
            bool first = true; var b = new Bounds();
            foreach (var w in ws)
            {
                var p = transform.InverseTransformPoint(w.transform.position);
                var half = new Vector3(w.width * 0.5f, w.height * 0.5f, 0);
                if (first) { b = new Bounds(p, half * 2f); first = false; } else { b.Encapsulate(p - half); b.Encapsulate(p + half); }
            }
            return mBounds = b;
        }
    }
    void Awake() { KeepStart(); }
    void KeepStart() { if (!startKept) { startKept = true; startPos = transform.localPosition; } }
    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
    public void InvalidateBounds() => mCalculatedBounds = false;
    /// <summary>Back to the start: the content's first position, clip offset zero.</summary>
    public void ResetPosition()
    {
        KeepStart();
        mCalculatedBounds = false;
        var p = panel;
        if (p != null) p.clipOffset = Vector2.zero;
        transform.localPosition = startPos;
        currentMomentum = Vector3.zero;
        UpdateScrollbars(false);
    }
    public void UpdatePosition() { mCalculatedBounds = false; UpdateScrollbars(false); }
    public void UpdateScrollbars() => UpdateScrollbars(true);
    /// <summary>
    /// Only clears the cached bounds here; NGUI also sets the horizontal and vertical scroll bars'
    /// values and sizes from the bounds and the panel's view.
    /// </summary>
    public void UpdateScrollbars(bool recalculateBounds) { if (recalculateBounds) mCalculatedBounds = false; }
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        var p = panel; if (p == null) return;
        var b = bounds; var view = p.GetViewSize();
        var target = new Vector3(
            canMoveHorizontally ? Mathf.Lerp(b.min.x + view.x * 0.5f, b.max.x - view.x * 0.5f, x) : p.clipOffset.x,
            canMoveVertically ? Mathf.Lerp(b.max.y - view.y * 0.5f, b.min.y + view.y * 0.5f, y) : p.clipOffset.y, 0);
        var cur = new Vector3(p.clipOffset.x + p.baseClipRegion.x, p.clipOffset.y + p.baseClipRegion.y, 0);
        MoveRelative(cur - target);
    }
    /// <summary>Moves the content by a local offset; the panel's clip offset moves the other way so the view follows.</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        KeepStart();
        transform.localPosition += relative;
        var p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
        UpdateScrollbars(false);
    }
    public void MoveAbsolute(Vector3 absolute) => MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
    /// <summary>
    /// Both overloads return false and never move the content, whereas NGUI springs content that
    /// left the panel back inside and returns true when it did so.
    /// </summary>
    public bool RestrictWithinBounds(bool instant) => false;
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical) => false;
    public void DisableSpring() { }
    /// <summary>
    /// Moves the content at once by delta × scrollWheelFactor × 100 local units along the vertical
    /// axis when it can move that way, else along the horizontal axis. NGUI instead feeds the delta
    /// into momentum that moves the content over later frames.
    /// </summary>
    public void Scroll(float delta) { MoveRelative(canMoveVertically ? new Vector3(0, delta * scrollWheelFactor * 100f, 0) : new Vector3(delta * scrollWheelFactor * 100f, 0, 0)); }
    /// <summary>
    /// Drag, Press and DisableSpring are empty. Content here moves only through MoveRelative,
    /// MoveAbsolute, SetDragAmount, Scroll and ResetPosition. In NGUI these methods drag the
    /// content with the touch and spring it back on release.
    /// </summary>
    public void Drag() { }
    public void Press(bool pressed) { }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
    void OnEnable() { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }
    void Start() { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }
    void OnScroll(float delta) { if (scrollView != null && NGUITools.GetActive(this)) scrollView.Scroll(delta); }
}

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    [NonSerialized] protected bool mReposition;
    [NonSerialized] protected bool mInitDone;
    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }
    public List<Transform> GetChildList()
    {
        var l = new List<Transform>();
        foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) l.Add(t);
        if (sorting == Sorting.Alphabetic) l.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) l.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) l.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == Sorting.Custom && onCustomSort != null) l.Sort(onCustomSort);
        return l;
    }
    public Transform GetChild(int index) { var l = GetChildList(); return index < l.Count ? l[index] : null; }
    public int GetIndex(Transform trans) => GetChildList().IndexOf(trans);
    public void AddChild(Transform trans) => AddChild(trans, true);
    public void AddChild(Transform trans, bool sort) { if (trans != null) { trans.parent = transform; if (sort) Reposition(); } }
    public bool RemoveChild(Transform t) { if (t != null && t.parent == transform) { t.parent = null; Reposition(); return true; } return false; }
    protected virtual void Start() { mInitDone = true; Reposition(); enabled = false; }
    protected virtual void Update() { if (mReposition) Reposition(); enabled = false; }
    /// <summary>Lays the children out in cells: along the arrangement, maxPerLine to a line (0 = one line).</summary>
    [ContextMenu("Execute")]
    public virtual void Reposition()
    {
        mReposition = false;
        var l = GetChildList();
        int x = 0, y = 0;
        foreach (var t in l)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Vertical ? new Vector3(cellWidth * y, -cellHeight * x, z) : new Vector3(cellWidth * x, -cellHeight * y, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        onReposition?.Invoke();
    }
    /// <summary>
    /// Empty here; NGUI moves the grid so its children stay inside the clipping panel.
    /// </summary>
    public void ConstrainWithinPanel() { }
}

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    [NonSerialized] protected bool mReposition;
    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }
    public List<Transform> GetChildList()
    {
        var l = new List<Transform>();
        foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) l.Add(t);
        // Horizontal and Vertical sorting leave the children in transform order here, whereas
        // NGUI's UITable sorts them by position.
        if (sorting == Sorting.Alphabetic) l.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Custom && onCustomSort != null) l.Sort(onCustomSort);
        return l;
    }
    protected virtual void Start() { Reposition(); enabled = false; }
    protected virtual void LateUpdate() { if (mReposition) Reposition(); enabled = false; }
    static Vector2 Size(Transform t) { var w = t.GetComponentInChildren<UIWidget>(); return w != null ? new Vector2(w.width, w.height) : Vector2.zero; }
    /// <summary>Lays children out in rows of 'columns' (0 = one column), each row as tall as its tallest child.</summary>
    [ContextMenu("Execute")]
    public virtual void Reposition()
    {
        mReposition = false;
        var l = GetChildList();
        int cols = columns > 0 ? columns : 1;
        var colW = new float[cols];
        for (int i = 0; i < l.Count; i++) colW[i % cols] = Mathf.Max(colW[i % cols], Size(l[i]).x);
        float y = 0;
        for (int r = 0; r * cols < l.Count; r++)
        {
            float x = 0, rowH = 0;
            for (int c = 0; c < cols && r * cols + c < l.Count; c++)
            {
                var t = l[r * cols + c];
                t.localPosition = new Vector3(x + padding.x, direction == Direction.Down ? -(y + padding.y) : y + padding.y, t.localPosition.z);
                x += colW[c] + padding.x * 2f; rowH = Mathf.Max(rowH, Size(t).y);
            }
            y += rowH + padding.y * 2f;
        }
        onReposition?.Invoke();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public float springStrength = 8f;
    public float nextPageThreshold;
    public OnCenterCallback onCenter;
    public Action onFinished;
    [NonSerialized] UIScrollView mScrollView;
    [NonSerialized] GameObject mCenteredObject;
    public GameObject centeredObject => mCenteredObject;
    void Start() => Recenter();
    void OnEnable() { if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject); if (mScrollView != null) mScrollView.centerOnChild = this; }
    void OnDragFinished() { if (enabled) Recenter(); }
    Vector3 PanelCenter()
    {
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        var p = mScrollView != null ? mScrollView.panel : null;
        if (p == null) return transform.position;
        var c = p.finalClipRegion;
        return p.transform.TransformPoint(new Vector3(c.x, c.y, 0));
    }
    /// <summary>Centres on the active child nearest the panel's centre.</summary>
    [ContextMenu("Recenter")]
    public void Recenter()
    {
        var center = PanelCenter();
        Transform closest = null; float best = float.MaxValue;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeInHierarchy) continue;
            float d = (t.position - center).sqrMagnitude;
            if (d < best) { best = d; closest = t; }
        }
        CenterOn(closest);
    }
    /// <summary>Moves the scroll view so the target sits at the panel's centre, and makes it the centred object.</summary>
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScrollView != null && mScrollView.panel != null)
        {
            var pt = mScrollView.panel.transform;
            var offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(PanelCenter());
            if (!mScrollView.canMoveHorizontally) offset.x = 0;
            if (!mScrollView.canMoveVertically) offset.y = 0;
            offset.z = 0;
            mScrollView.MoveRelative(-offset);
        }
        mCenteredObject = target.gameObject;
        onCenter?.Invoke(mCenteredObject);
        onFinished?.Invoke();
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);
    public object parameter;
    /// <summary>
    /// onDoubleClick, onDragStart, onDragEnd, onDragOver and onDragOut are never invoked here,
    /// because no matching message handler exists. NGUI forwards those events too.
    /// </summary>
    public VoidDelegate onSubmit, onClick, onDoubleClick, onDragStart, onDragEnd, onDragOver, onDragOut;
    public BoolDelegate onHover, onPress, onSelect;
    public FloatDelegate onScroll;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;
    public KeyCodeDelegate onKey;
    void OnSubmit() { onSubmit?.Invoke(gameObject); }
    void OnClick() { onClick?.Invoke(gameObject); }
    void OnDoubleClick() { onDoubleClick?.Invoke(gameObject); }
    void OnHover(bool isOver) { onHover?.Invoke(gameObject, isOver); }
    void OnPress(bool isPressed) { onPress?.Invoke(gameObject, isPressed); }
    void OnSelect(bool selected) { onSelect?.Invoke(gameObject, selected); }
    void OnScroll(float delta) { onScroll?.Invoke(gameObject, delta); }
    void OnDrag(Vector2 delta) { onDrag?.Invoke(gameObject, delta); }
    void OnDrop(GameObject go) { onDrop?.Invoke(gameObject, go); }
    void OnKey(KeyCode key) { onKey?.Invoke(gameObject, key); }
    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

/// <summary>NGUI's event source. Click(go) is what a tap on an object sends: OnPress(true), OnPress(false), OnClick.</summary>
public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }
    public enum EventType { World_3D, UI_3D, World_2D, UI_2D }
    public delegate void OnCustomInput();
    public static List<UICamera> list = new List<UICamera>();
    public static GameObject selectedObject;
    public static GameObject hoveredObject;
    public static GameObject genericEventHandler;
    public static GameObject fallThrough;
    public static Camera currentCamera;
    public static int currentTouchID = -100;
    public static Vector2 lastTouchPosition;
    public static ControlScheme currentScheme = ControlScheme.Touch;
    public static bool inputHasFocus => UIInput.selection != null;
    public static bool isDragging;
    /// <summary>
    /// Always 0 here, since no touches are tracked; NGUI counts the touches currently active.
    /// </summary>
    public static int touchCount => 0;
    public EventType eventType = EventType.UI_3D;
    public LayerMask eventReceiverMask = -1;
    public bool useMouse = true, useTouch = true, useKeyboard = true, useController = true;
    public bool allowMultiTouch = true;
    public float dragThreshold = 4f;
    public Camera cachedCamera => GetComponent<Camera>();
    public static UICamera mainCamera => list.Count > 0 ? list[0] : null;
    public static UICamera FindCameraForLayer(int layer) => list.FirstOrDefault(c => c != null && (c.eventReceiverMask.value & (1 << layer)) != 0);
    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (!NGUITools.GetActive(go)) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        if (genericEventHandler != null && genericEventHandler != go) genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
    public static void Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        var prevSel = selectedObject;
        hoveredObject = go;
        currentTouchID = -1;
        if (prevSel != go) { if (prevSel != null) Notify(prevSel, "OnSelect", false); selectedObject = go; Notify(go, "OnSelect", true); }
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        currentTouchID = -100;
    }
    /// <summary>
    /// Always false here; NGUI answers whether a touch or mouse button is currently held on the
    /// object.
    /// </summary>
    public static bool IsPressed(GameObject go) => false;
    public static bool IsHighlighted(GameObject go) => hoveredObject == go;
}

public static class NGUITools
{
    public static float soundVolume { get; set; } = 1f;
    public static bool fileAccess => true;
    public static Vector2 screenSize => new Vector2(Screen.width, Screen.height);
    /// <summary>Random integer from min to max, both included.</summary>
    public static int RandomRange(int min, int max) => min == max ? min : UnityEngine.Random.Range(min, max + 1);
    /// <summary>
    /// None of the PlaySound overloads play anything, and all return null. NGUI plays the clip
    /// through an AudioSource, scaled by soundVolume.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip) => null;
    public static AudioSource PlaySound(AudioClip clip, float volume) => null;
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) => null;
    public static string GetHierarchy(GameObject obj)
    {
        if (obj == null) return "";
        string path = obj.name;
        for (var t = obj.transform.parent; t != null; t = t.parent) path = t.name + "\\" + path;
        return path;
    }
    public static T[] FindActive<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();
    public static Camera FindCameraForLayer(int layer)
    {
        var c = UICamera.FindCameraForLayer(layer)?.cachedCamera;
        return c != null ? c : UnityEngine.Object.FindObjectsOfType<Camera>().FirstOrDefault(x => (x.cullingMask & (1 << layer)) != 0);
    }
    public static GameObject AddChild(GameObject parent) => AddChild(parent, true);
    public static GameObject AddChild(GameObject parent, bool undo)
    {
        var go = new GameObject();
        if (parent != null)
        {
            var t = go.transform; t.parent = parent.transform;
            t.localPosition = Vector3.zero; t.localRotation = Quaternion.identity; t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = UnityEngine.Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            var t = go.transform; t.parent = parent.transform;
            t.localPosition = Vector3.zero; t.localRotation = Quaternion.identity; t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
    public static T AddChild<T>(GameObject parent) where T : Component { var go = AddChild(parent); go.name = typeof(T).Name; return go.AddComponent<T>(); }
    public static T AddChild<T>(GameObject parent, bool undo) where T : Component => AddChild<T>(parent);
    public static T AddWidget<T>(GameObject go) where T : UIWidget { var w = AddChild<T>(go); w.depth = CalculateNextDepth(go); return w; }
    public static T AddMissingComponent<T>(this GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (var w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }
    public static int CalculateRaycastDepth(GameObject go) { var w = go.GetComponent<UIWidget>(); return w != null ? w.depth : 0; }
    public static int AdjustDepth(GameObject go, int adjustment) { foreach (var w in go.GetComponentsInChildren<UIWidget>(true)) w.depth += adjustment; return 1; }
    /// <summary>
    /// BringForward, PushBack and the Normalize methods are empty, so depths change only through
    /// AddWidget and AdjustDepth. In NGUI these methods re-sort widget and panel depths.
    /// </summary>
    public static void BringForward(GameObject go) { }
    public static void PushBack(GameObject go) { }
    public static void NormalizeDepths() { }
    public static void NormalizeWidgetDepths() { }
    public static void NormalizePanelDepths() { }
    public static void MarkParentAsChanged(GameObject go) { foreach (var w in go.GetComponentsInChildren<UIWidget>()) w.MarkAsChanged(); }
    public static void SetDirty(UnityEngine.Object obj) { }
    /// <summary>
    /// Empty here; NGUI builds the panels' draw calls under the root at once.
    /// </summary>
    public static void ImmediatelyCreateDrawCalls(GameObject root) { }
    public static T FindInParents<T>(GameObject go) where T : Component => go == null ? null : go.GetComponentInParent<T>(true);
    public static T FindInParents<T>(Transform trans) where T : Component => trans == null ? null : trans.gameObject.GetComponentInParent<T>(true);
    public static GameObject GetRoot(GameObject go) => go == null ? null : go.transform.root.gameObject;
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        if (obj is Transform t) obj = t.gameObject;
        if (obj is GameObject go) go.transform.parent = null;
        UnityEngine.Object.Destroy(obj);
    }
    public static void DestroyImmediate(UnityEngine.Object obj) { if (obj != null) UnityEngine.Object.DestroyImmediate(obj); }
    public static void DestroyChildren(this Transform t) { foreach (Transform c in t) Destroy(c.gameObject); }
    public static void Broadcast(string funcName) { foreach (var r in UnityEngine.Object.FindObjectsOfType<GameObject>()) r.SendMessage(funcName, SendMessageOptions.DontRequireReceiver); }
    public static void Broadcast(string funcName, object param) { foreach (var r in UnityEngine.Object.FindObjectsOfType<GameObject>()) r.SendMessage(funcName, param, SendMessageOptions.DontRequireReceiver); }
    public static bool IsChild(Transform parent, Transform child) => child != null && child.IsChildOf(parent);
    public static void SetActive(GameObject go, bool state) => SetActive(go, state, true);
    public static void SetActive(GameObject go, bool state, bool compatibilityMode) { if (go != null) go.SetActive(state); }
    public static void SetActiveChildren(GameObject go, bool state) { foreach (Transform c in go.transform) c.gameObject.SetActive(state); }
    public static void SetActiveSelf(GameObject go, bool state) => go.SetActive(state);
    public static void SetLayer(GameObject go, int layer) { foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = layer; }
    public static void SetChildLayer(Transform t, int layer) { foreach (Transform c in t) { c.gameObject.layer = layer; SetChildLayer(c, layer); } }
    public static bool GetActive(Behaviour mb) => mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    public static bool GetActive(GameObject go) => go != null && go.activeInHierarchy;
    public static string EncodeColor(Color c) { Color32 c32 = c; return c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2"); }
    public static string EncodeColor24(Color c) => EncodeColor(c);
    public static string EncodeColor32(Color c) { Color32 c32 = c; return EncodeColor(c) + c32.a.ToString("X2"); }
    public static Color ParseColor(string text, int offset = 0) => ParseColor24(text, offset);
    public static Color ParseColor24(string text, int offset)
    {
        int v = Convert.ToInt32(text.Substring(offset, 6), 16);
        return new Color(((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
    }
    public static string StripSymbols(string text) => NGUIText.StripSymbols(text);
    /// <summary>
    /// Returns four zero vectors here rather than the camera's side points that NGUI computes.
    /// </summary>
    public static Vector3[] GetSides(Camera cam) => new Vector3[4];
    public static bool Save(string fileName, byte[] bytes) { try { System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, fileName), bytes); return true; } catch { return false; } }
    public static byte[] Load(string fileName) { var p = System.IO.Path.Combine(Application.persistentDataPath, fileName); return System.IO.File.Exists(p) ? System.IO.File.ReadAllBytes(p) : null; }
    /// <summary>
    /// A plain static string here, not the system clipboard that NGUI reads and writes.
    /// </summary>
    public static string clipboard { get; set; }
}
