public partial class ManID
{
    /// <summary> セーブから読んだ人のID </summary>
    public ManID(uint who)
    {
        Who = who;
    }
}
