/*
 * Shows the server page for a URL type: it adds the common parts, displays the URL, loads it into
 * the web view and hides the view again on Close.
 */
using UnityEngine;

/// <summary>ウェブページの表示（項目の説明、特定商取引の表記）</summary>
public class WebPanel : AbstractPanel
{
    public UILabel UrlLabel;
    public WebViewObject WebView;

    public void Initialize(GameSystem.URLType type)
    {
        addCommonParts(type.ToString(), true, true);
        initialize();
        string url = GameSystem.ServerUrl(type);
        UrlLabel.text = url;
        WebView.Init(msg => Debug.Log(msg));
        WebView.LoadURL(url);
        WebView.SetVisibility(true);
        playSE("se_winopen");
    }

    public override void Close()
    {
        WebView.SetVisibility(false);
        base.Close();
    }
}
