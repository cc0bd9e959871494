// Part of the replacement for the NGUI widget kit: widgets keep their text, sprite, colour, alpha, size and depth; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
    /// <summary>Own alpha times the alpha of every UIRect above it.</summary>
    public virtual float finalAlpha
    {
        get
        {
            float a = alpha;
            for (var t = transform.parent; t != null; t = t.parent) { var r = t.GetComponent<UIRect>(); if (r != null) { a *= r.alpha; } }
            return a;
        }
    }
    /// <summary>
    /// The frameID argument is ignored and nothing is cached; in NGUI a widget caches its final
    /// alpha once per frame.
    /// </summary>
    public float CalculateFinalAlpha(int frameID) => finalAlpha;
    public virtual void Invalidate(bool includeChildren) { }
    /// <summary>
    /// Always Camera.main here, whereas NGUI looks for the camera that draws the rect's layer.
    /// </summary>
    public Camera anchorCamera => Camera.main;
    public UIRect parent { get { var t = transform.parent; return t != null ? t.GetComponentInParent<UIRect>() : null; } }
    public UIRect root { get { UIRect r = this; while (r.parent != null) r = r.parent; return r; } }
    /// <summary>
    /// Always false, and UpdateAnchors and ResetAnchors do nothing, so anchors never move a rect
    /// here as they would in NGUI.
    /// </summary>
    public bool isAnchored => false;
    public virtual void ParentHasChanged() { }
    public void UpdateAnchors() { }
    public void ResetAnchors() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }
    public delegate void OnDimensionsChanged();
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    public OnDimensionsChanged onChange;
    public bool autoResizeBoxCollider;
    public AspectRatioSource keepAspectRatio;
    public float aspectRatio = 1f;
    protected bool mChanged = true;

    public Color color { get => mColor; set { if (mColor != value) { mColor = value; mChanged = true; } } }
    public override float alpha { get => mColor.a; set { var c = mColor; c.a = value; color = c; } }
    public int depth { get => mDepth; set { mDepth = value; mChanged = true; } }
    public int width { get => mWidth; set { mWidth = Mathf.Max(value, minWidth); mChanged = true; onChange?.Invoke(); } }
    public int height { get => mHeight; set { mHeight = Mathf.Max(value, minHeight); mChanged = true; onChange?.Invoke(); } }
    public virtual int minWidth => 2;
    public virtual int minHeight => 2;
    public Pivot pivot { get => mPivot; set => mPivot = value; }
    public Vector2 localSize => new Vector2(mWidth, mHeight);
    public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; mChanged = true; onChange?.Invoke(); }
    public bool isVisible => isActiveAndEnabled && finalAlpha > 0.001f;
    public bool hasBoxCollider => GetComponent<BoxCollider>() != null;
    public virtual Texture mainTexture { get; set; }
    public virtual Material material { get; set; }
    public UIPanel panel => GetComponentInParent<UIPanel>();
    public Vector3[] localCorners { get { float x0 = -mWidth * 0.5f, y0 = -mHeight * 0.5f, x1 = x0 + mWidth, y1 = y0 + mHeight; return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) }; } }
    public Vector3[] worldCorners { get { var c = localCorners; for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]); return c; } }
    public virtual void MarkAsChanged() { mChanged = true; }
    /// <summary>
    /// Empty in this stub; NGUI rounds the widget's position and size to whole pixels here.
    /// </summary>
    public virtual void MakePixelPerfect() { }
    /// <summary>
    /// Empty in this stub; NGUI fits an attached BoxCollider to the widget's size.
    /// </summary>
    public void ResizeCollider() { }
    /// <summary>
    /// Compares widget depth only, while NGUI's version orders by panel depth first and only then
    /// by widget depth.
    /// </summary>
    public static int FullCompareFunc(UIWidget left, UIWidget right) => left.mDepth.CompareTo(right.mDepth);
    /// <summary>
    /// Depth only; NGUI also breaks depth ties by material.
    /// </summary>
    public static int PanelCompareFunc(UIWidget left, UIWidget right) => left.mDepth.CompareTo(right.mDepth);
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum Flip { Nothing, Horizontally, Vertically, Both }
    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected float mFillAmount = 1f;
    public Type type { get => mType; set => mType = value; }
    public FillDirection fillDirection { get; set; } = FillDirection.Radial360;
    public float fillAmount { get => mFillAmount; set { mFillAmount = Mathf.Clamp01(value); MarkAsChanged(); } }
    public bool invert { get; set; }
    public Flip flip { get; set; }
}

/// <summary>The sprite set a UISprite draws from; only its sprite names are kept.</summary>
public class UIAtlas : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();
    public List<string> GetListOfSprites() => new List<string>(spriteNames);
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = "";
    public UIAtlas atlas { get; set; }
    public string spriteName { get => mSpriteName; set { mSpriteName = value ?? ""; MarkAsChanged(); } }
    public bool isValid => !string.IsNullOrEmpty(mSpriteName);
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    public Shader shader { get; set; }
    public override Texture mainTexture { get => mTexture; set { mTexture = value; MarkAsChanged(); } }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Crispness { Never, OnDesktop, Always }
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Color mEffectColor = Color.black;
    public Effect effectStyle { get; set; }
    public Vector2 effectDistance { get; set; } = Vector2.one;
    public Overflow overflowMethod { get; set; }
    public bool supportEncoding { get; set; } = true;
    public int maxLineCount { get; set; }
    public bool multiLine { get => maxLineCount != 1; set => maxLineCount = value ? 0 : 1; }
    public int spacingX { get; set; }
    public int spacingY { get; set; }
    public bool useFloatSpacing { get; set; }
    public bool applyGradient { get; set; }
    public Color gradientTop { get; set; } = Color.white;
    public Color gradientBottom { get; set; } = new Color(0.7f, 0.7f, 0.7f);
    public Font trueTypeFont { get; set; }
    public Object ambigiousFont { get; set; }
    public FontStyle fontStyle { get; set; }
    public string text { get => mText; set { mText = value ?? ""; MarkAsChanged(); } }
    public int fontSize { get => mFontSize; set { mFontSize = Mathf.Clamp(value, 0, 256); MarkAsChanged(); } }
    public int defaultFontSize => mFontSize;
    public Color effectColor { get => mEffectColor; set { mEffectColor = value; MarkAsChanged(); } }
    /// <summary>The text as shown: NGUI colour codes ([ff0000], [-], [b]...) removed when encoding is on.</summary>
    public string processedText => supportEncoding ? NGUIText.StripSymbols(mText) : mText;
    /// <summary>
    /// An estimate, not font metrics as in NGUI: the width is 0.6 × font size per character across
    /// all lines, and the height is the font size per line. For example, "ab\ncd" at size 16 gives
    /// (48, 32), because the newline counts as one of the five characters.
    /// </summary>
    public Vector2 printedSize => new Vector2(processedText.Length * mFontSize * 0.6f, mFontSize * processedText.Split('\n').Length);
    /// <summary>
    /// These do nothing here; in NGUI they wrap and measure the text, and AssumeNaturalSize also
    /// resizes the widget to fit it.
    /// </summary>
    public void ProcessText() { }
    public void UpdateNGUIText() { }
    public void AssumeNaturalSize() { }
    public void SetCurrentProgress() { }
    public void SetCurrentPercent() { }
    public void SetCurrentSelection() { }
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
    public enum SymbolStyle { None, Normal, Colored }
    /// <summary>Removes NGUI's [rrggbb], [-], [b], [i], [u], [s], [sub], [sup], [url=...] codes.</summary>
    public static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text)) return text ?? "";
        var sb = new System.Text.StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '[')
            {
                int e = text.IndexOf(']', i);
                if (e > i)
                {
                    var code = text.Substring(i + 1, e - i - 1).ToLowerInvariant();
                    bool hex = (code.Length == 6 || code.Length == 8 || code.Length == 2) && System.Linq.Enumerable.All(code, System.Uri.IsHexDigit);
                    if (hex || code == "-" || code == "b" || code == "/b" || code == "i" || code == "/i" || code == "u" || code == "/u" || code == "s" || code == "/s" || code == "sub" || code == "/sub" || code == "sup" || code == "/sup" || code == "/url" || code.StartsWith("url="))
                    { i = e; continue; }
                }
            }
            sb.Append(text[i]);
        }
        return sb.ToString();
    }
    public static string EncodeColor(Color c) => NGUITools.EncodeColor(c);
}

public class UIPanel : UIRect
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
    public enum RenderQueue { Automatic, StartAt, Explicit }
    public delegate void OnGeometryUpdated();
    public delegate void OnClippingMoved(UIPanel panel);
    public static List<UIPanel> list = new List<UIPanel>();
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] Vector4 mClipRange = new Vector4(0, 0, 300, 200);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    public OnClippingMoved onClipMove;
    public Clipping clipping { get; set; }
    public Vector2 clipSoftness { get; set; } = new Vector2(4, 4);
    public int sortingOrder { get; set; }
    public int startingRenderQueue { get; set; } = 3000;
    public RenderQueue renderQueue { get; set; }
    public bool widgetsAreStatic { get; set; }
    public bool cullWhileDragging { get; set; } = true;
    public bool alwaysOnScreen { get; set; }
    public bool anchorOffset { get; set; }
    public bool softBorderPadding { get; set; } = true;
    public bool generateNormals { get; set; }
    public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
    public int depth { get => mDepth; set { mDepth = value; list.Sort((a, b) => a.mDepth.CompareTo(b.mDepth)); } }
    public Vector4 baseClipRegion { get => mClipRange; set => mClipRange = value; }
    public Vector2 clipOffset { get => mClipOffset; set { mClipOffset = value; onClipMove?.Invoke(this); } }
    public Vector4 finalClipRegion => new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
    public float width => GetViewSize().x;
    public float height => GetViewSize().y;
    public Vector2 GetViewSize() => clipping != Clipping.None ? new Vector2(mClipRange.z, mClipRange.w) : new Vector2(Screen.width, Screen.height);
    public bool hasClipping => clipping == Clipping.SoftClip || clipping == Clipping.TextureMask;
    public bool hasCumulativeClipping => hasClipping;
    public List<UIWidget> widgets => new List<UIWidget>(GetComponentsInChildren<UIWidget>(true));
    public Vector3[] worldCorners
    {
        get
        {
            var c = finalClipRegion; float x0 = c.x - 0.5f * c.z, y0 = c.y - 0.5f * c.w, x1 = x0 + c.z, y1 = y0 + c.w;
            return new[] { transform.TransformPoint(x0, y0, 0), transform.TransformPoint(x0, y1, 0), transform.TransformPoint(x1, y1, 0), transform.TransformPoint(x1, y0, 0) };
        }
    }
    public bool IsVisible(Vector3 worldPos)
    {
        if (!hasClipping) return true;
        var p = transform.InverseTransformPoint(worldPos); var c = finalClipRegion;
        return Mathf.Abs(p.x - c.x) <= c.z * 0.5f && Mathf.Abs(p.y - c.y) <= c.w * 0.5f;
    }
    public bool IsVisible(UIWidget w) => w != null && w.isVisible && IsVisible(w.transform.position);
    /// <summary>
    /// The draw-call and bounds methods are empty, so ConstrainTargetToBounds never moves the
    /// target, unlike NGUI.
    /// </summary>
    public void Refresh() { }
    public void RebuildAllDrawCalls() { }
    public void SetDirty() { }
    public void SortWidgets() { }
    public void AddWidget(UIWidget w) { }
    public void RemoveWidget(UIWidget w) { }
    public void ConstrainTargetToBounds(Transform target, bool immediate) { }
    public static UIPanel Find(Transform trans) => trans != null ? trans.GetComponentInParent<UIPanel>() : null;
    /// <summary>
    /// The createIfMissing argument is ignored, so this gives null when no panel is above; NGUI
    /// creates a panel in that case.
    /// </summary>
    public static UIPanel Find(Transform trans, bool createIfMissing) => Find(trans);
    public static int CompareFunc(UIPanel a, UIPanel b) => a.mDepth.CompareTo(b.mDepth);
    protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); list.Sort(CompareFunc); }
    protected virtual void OnDisable() { list.Remove(this); }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
    public static List<UIRoot> list = new List<UIRoot>();
    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth;
    public bool fitHeight = true;
    public bool adjustByDPI;
    public bool shrinkPortraitUI;
    /// <summary>
    /// Always manualHeight, whatever scalingStyle says. In Flexible mode NGUI instead takes the
    /// screen height and clamps it to minimumHeight..maximumHeight.
    /// </summary>
    public int activeHeight => manualHeight;
    /// <summary>
    /// Fixed at 1 here and in GetPixelSizeAdjustment, and UpdateScale leaves the root's scale
    /// alone; NGUI computes all of these from activeHeight and the screen size.
    /// </summary>
    public float pixelSizeAdjustment => 1f;
    public static float GetPixelSizeAdjustment(GameObject go) => 1f;
    public void UpdateScale(bool updateAnchors = true) { }
    public static void Broadcast(string funcName) { foreach (var r in list.ToArray()) if (r != null) r.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver); }
    public static void Broadcast(string funcName, object param) { foreach (var r in list.ToArray()) if (r != null) r.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver); }
    protected virtual void OnEnable() { list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }
}
