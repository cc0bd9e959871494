/*
 * Shows details for one article and pauses animals while open, unless an item view is already
 * showing. On close it resumes them only if it did the pausing.
 */
using UnityEngine;

[RequireComponent(typeof(ArticleInfoDrawer))]
public class ItemDetailsPanel : AbstractPanel
{
    /// <summary>
    /// Remembers whether this panel paused the animals, so Close never resumes a pause begun
    /// elsewhere.
    /// </summary>
    private bool isPauseStart = false;

    protected ArticleInfoDrawer infoDrawer = null;

    public void Initialize(uint articleId, ArticleType articleType, int count, string title, CloseDelegate closeDelegate = null)
    {
        base.initialize();
        if (!WorldData.IsItemView)
        {
            WorldData.PauseAllAnimals(WorldData.PauseMode.Item);
            isPauseStart = true;
        }
        this.closeDelegate = closeDelegate;
        
        infoDrawer = GetComponent<ArticleInfoDrawer>();
        if (infoDrawer != null)
        {
            infoDrawer.Initialize(articleType, articleId, count);
        }
    }
    
    public override void Close()
    {
        if (isPauseStart)
        {
            WorldData.ResumeAllAnimals(WorldData.PauseMode.Item);
        }
        base.Close();
    }
}
