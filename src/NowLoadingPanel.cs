/*
 * Full-screen loading overlay with no close button; Initialize sets up the panel and adds the
 * loading display.
 */
using UnityEngine;

/// <summary>画面全体のロード中表示</summary>
public class NowLoadingPanel : AbstractPanel
{
    protected override bool isCloseButton
    {
        get { return false; }
    }

    public void Initialize()
    {
        initialize();
        addNowLoadingPanel();
    }
}
