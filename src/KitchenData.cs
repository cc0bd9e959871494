/*
 * Recipe helpers for a crafting place. FindAll lists a place's recipes, CheckRank tests a man's
 * rank against a recipe, and TestCooking checks materials and carrying room for a count. Cooking
 * repeats that check before it takes the materials and gives the product.
 */
using System.Collections.Generic;

/// <summary>
/// 調合（料理・機織り・細工・薬・チーズ・香水）
/// </summary>
public static class KitchenData
{
    /// <summary>その場所のレシピ一覧（新しいリスト）</summary>
    public static List<MasterItemFusion> FindAll(FusionPlace place, HumanData man)
    {
        List<MasterItemFusion> list = new List<MasterItemFusion>();
        if (Master.ItemFusion != null)
        {
            foreach (MasterItemFusion fusion in Master.ItemFusion)
            {
                // Rows without a finished item are left out.
                if (fusion != null && fusion.Place == place && fusion.FinishedItem != null)
                {
                    list.Add(fusion);
                }
            }
        }
        return list;
    }

    /// <summary>階級が足りているか（レシピのランクが None なら誰でも、A が最上位）</summary>
    public static bool CheckRank(HumanData man, FusionRank rank, FusionPlace place)
    {
        if (rank == FusionRank.None)
        {
            return true;
        }
        FusionRank group = man.RankGroup;
        // A man whose group is None fails every ranked recipe. Otherwise he passes when his
        // group's enum value is not above the recipe's.
        return group != FusionRank.None && group <= rank;
    }

    /// <summary>count 個作れるか（素材が足りて、できあがりが持ちきれる）</summary>
    public static bool TestCooking(HumanData man, MasterItemFusion fusion, int count)
    {
        if (man == null || fusion == null || count <= 0)
        {
            return false;
        }
        // A material slot counts only when both its ID and its number are set. A MaterialNum_1 of
        // 3 with count 4 needs 12 held.
        if (fusion.MaterialItemId_1 != 0 && fusion.MaterialNum_1 > 0 && man.CountItem(fusion.MaterialItemId_1) < fusion.MaterialNum_1 * count)
        {
            return false;
        }
        if (fusion.MaterialItemId_2 != 0 && fusion.MaterialNum_2 > 0 && man.CountItem(fusion.MaterialItemId_2) < fusion.MaterialNum_2 * count)
        {
            return false;
        }
        // False when adding count of the product would hit the stacking limit.
        return !man.IsLimitStackItem(fusion.FinishedItemId, count);
    }

    /// <summary>素材を使って count 個作る</summary>
    public static bool Cooking(HumanData man, MasterItemFusion fusion, int count)
    {
        // All checks come first, so nothing is removed when the recipe cannot be made in full.
        if (!TestCooking(man, fusion, count))
        {
            return false;
        }
        if (fusion.MaterialItemId_1 != 0 && fusion.MaterialNum_1 > 0)
        {
            // A negative count passed to AddItem takes the materials away.
            man.AddItem(fusion.MaterialItemId_1, -fusion.MaterialNum_1 * count);
        }
        if (fusion.MaterialItemId_2 != 0 && fusion.MaterialNum_2 > 0)
        {
            man.AddItem(fusion.MaterialItemId_2, -fusion.MaterialNum_2 * count);
        }
        man.AddItem(fusion.FinishedItemId, count);
        // The achievement is recorded only for the player.
        if (man.IsPlayer)
        {
            WorldData.Achievement.SetCooked(fusion.FinishedItemId);
        }
        return true;
    }
}
