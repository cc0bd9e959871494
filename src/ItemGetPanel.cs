/*
 * Pop-up that announces an item gained. Initialize pauses animals, fills the ArticleInfoDrawer on
 * the same object and the message text, and loads a particle effect. Start plays the gain sound,
 * and Close resumes animals and destroys the particle before closing.
 */
using UnityEngine;

/// <summary>
/// アイテム入手表示パネル
/// </summary>
[RequireComponent(typeof(ArticleInfoDrawer))]
public class ItemGetPanel : AbstractPanel
{
    /// <summary>
    /// 対象物のドロワー
    /// </summary>
    protected ArticleInfoDrawer infoDrawer;

    /// <summary>
    /// ParticleのGameObject
    /// </summary>
    private UnityEngine.GameObject particle;

    public UILabel MessageLabel;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(uint articleId, ArticleType articleType, int count, CloseDelegate closeDelegate = null)
    {
        base.initialize();

        // Uses the Item pause mode, which Close resumes.
        WorldData.PauseAllAnimals(WorldData.PauseMode.Item);

        this.closeDelegate = closeDelegate;

        infoDrawer = base.GetComponent<ArticleInfoDrawer>();
        if (infoDrawer != null)
        {
            infoDrawer.Initialize(articleType, articleId, count);

            if (MessageLabel != null)
            {
                // The drawer's name goes into the localized single-item gain message.
                MessageLabel.text = string.Format(SystemText.ItemGetSingle.GetText(), infoDrawer.Name);
            }
        }

        // Kept so that Close can destroy it, because it is not destroyed with the panel.
        particle = ResourceLoad.Particle("ItemGetParticle");
    }

    void Start()
    {
        playSE("se_get");
    }

    public override void Close()
    {
        WorldData.ResumeAllAnimals(WorldData.PauseMode.Item);

        if (particle != null)
        {
            Destroy(particle);
        }

        base.Close();
    }
}
