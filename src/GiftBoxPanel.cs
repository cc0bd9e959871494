/*
 * Lists the gifts held on the server and lets the player take one or all of them. refresh asks for
 * the list through BonusRequest and rebuilds one button per gift. take sends the chosen ids,
 * applies what the response returns to the player by kind, then refreshes so that taken gifts
 * disappear.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>プレゼントボックス: サーバーが預かる贈り物（ログインボーナス、キャラバンの成果）を一つずつ、またはまとめて受け取る</summary>
public class GiftBoxPanel : AbstractPanel
{
    private readonly List<uint> giftIds = new List<uint>();
    private readonly List<GameObject> giftButtons = new List<GameObject>();

    public void Initialize()
    {
        addCommonParts("Gift box", true, true);
        initialize();
        refresh();
    }

    /// <summary>贈り物の一行: 名前と数</summary>
    public static string GiftText(Dictionary<string, object> gift)
    {
        uint id = uint.Parse((string)gift["item"]);
        ArticleType type = EnumUtility.Parse<ArticleType>((string)gift["kind"]);
        // Weapons and skills are named from their own data; every other kind is named as an item
        // with count 1.
        string name = type == ArticleType.Weapon ? new WeaponData(id).Name : type == ArticleType.Skill ? new SkillData(id).Name : new ItemData(id, 1).Name;
        return name + " x" + gift["count"];
    }

    private void refresh()
    {
        new BonusRequest(BonusRequest.GiftMode.List, req => {
            // Old buttons and ids are dropped inside the callback, so the panel keeps its previous
            // list until the new one arrives.
            giftButtons.ForEach(RemoveChild);
            giftButtons.Clear();
            giftIds.Clear();
            foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)req.Response["gift"]) {
                // Each button captures its own one-id list, so a click takes just that gift.
                List<uint> one = new List<uint> { uint.Parse(pair.Key) };
                UIButton button = AddButton(transform, "GiftButton" + pair.Key, GiftText((Dictionary<string, object>)pair.Value), null, null);
                EventDelegate.Add(button.onClick, () => take(one));
                giftButtons.Add(button.gameObject);
                giftIds.AddRange(one);
            }
        }, null);
    }

    public void TakeAllButtonClick()
    {
        // A copy is sent, so clearing giftIds during the next refresh does not alter the ids
        // handed to the request.
        take(new List<uint>(giftIds));
    }

    /// <summary>受け取る: サーバーが渡した品をプレイヤーに加え、一覧を取り直す</summary>
    private void take(List<uint> ids)
    {
        if (ids.Count == 0) {
            Root.AddSmallAlertPanel("The gift box is empty.", new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.OK)));
            return;
        }
        new BonusRequest(ids, req => {
            HumanData player = WorldData.PlayerData;
            foreach (object value in ((Dictionary<string, object>)req.Response["gift"]).Values) {
                Dictionary<string, object> gift = (Dictionary<string, object>)value;
                uint id = uint.Parse((string)gift["item"]);
                ArticleType type = EnumUtility.Parse<ArticleType>((string)gift["kind"]);
                // Only items use the count. A weapon or skill is added once, the skill unslotted
                // with no experience, and other kinds are skipped.
                if (type == ArticleType.Item) {
                    player.AddItem(id, int.Parse((string)gift["count"]));
                } else if (type == ArticleType.Weapon) {
                    player.AddWeapon(id);
                } else if (type == ArticleType.Skill) {
                    player.AddSkill(id, SkillSlot.None, 0);
                }
            }
            refresh();
        }, null);
    }
}
