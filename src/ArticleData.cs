/// <summary>
/// 受け取る品物一つ（アイテム・武器・スキル）
/// </summary>
public class ArticleData
{
    public ArticleData(ArticleType type, uint id, int count)
    {
        Type = type;
        Id = id;
        Count = count;
    }
    /// <summary>
    /// The short form stands for a single article; for example, new ArticleData(ArticleType.Weapon,
    /// id) has a Count of 1.
    /// </summary>
    public ArticleData(ArticleType type, uint id) : this(type, id, 1)
    {
    }

    public ArticleType Type { get; private set; }
    public uint Id { get; private set; }
    public int Count { get; private set; }
}
