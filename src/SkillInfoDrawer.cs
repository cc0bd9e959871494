/*
 * Fills a skill's display widgets from a SkillData; every widget field is optional and skipped
 * when unset. A SkillData whose IsExist is false empties the texts and hides the icons and gauge.
 * The icon texture loads asynchronously, and only the newest request may set it. Level and
 * experience are filled by InitializeLevelAndExp, which Initialize calls last and which can be
 * called alone to update only those.
 */
using UnityEngine;

public class SkillInfoDrawer : MonoBehaviour
{
	public UITexture Icon;
	public UILabel NameLabel;
	public UILabel RarityLabel;
	public UILabel LevelLabel;
	private const string levelFormat = "{0}/{1}";
	public UILabel ExpLabel;
	private const string expFormat = "{0}/{1}";
	public AbstractGauge ExpGauge;

	public UILabel PowerTextLabel;
	public UILabel PowerValueLabel;
	public UILabel CostLabel;

	public UISprite ReachIcon;
	public UISprite RangeIcon;

	/// <summary>
	/// Shown only while the drawn skill exists.
	/// </summary>
	public GameObject[] ExistOnlyObjects;

	// Powerのテキストを追加するならtrue
	public bool AddPowerLabelFkag;

	// Levelのテキストを追加するならtrue
	public bool AddLevelLabelFlag;

	// Cpのテキストを追加するならtrue
	public bool AddCpLabelFlag;


	private SkillData data;
	// The icon the drawer shows now; a load for another icon that finishes late is dropped.
	private string iconName;
	public SkillData Data
	{
		get { return data; }
	}

	public void Initialize(SkillData data, bool isEventBattle = false)
	{
		// Kept to compare icon names, so redrawing the same skill does not reload its texture.
		SkillData oldData = this.data;
		this.data = data;

		foreach (GameObject go in ExistOnlyObjects)
		{
			if (go != null)
				go.SetActive(this.data.IsExist);
		}

		if(Icon != null)
		{
			string newIconName = null;
			if (this.data.IsExist)
			{
				newIconName =  isEventBattle ? this.data.EventIconName : this.data.IconName;
			}
			iconName = newIconName;

			if(!string.IsNullOrEmpty(newIconName))
			{
				// A missing or different old name triggers a reload; clearing mainTexture first
				// keeps the previous skill's icon from showing meanwhile.
				string oldIconName = oldData.IsExist ? oldData.IconName : null;

				if (!newIconName.Equals(oldIconName))
				{
					Icon.mainTexture = null;
					// The closure captures newIconName, and iconName was already updated above, so
					// a late callback from an older request fails the comparison and is dropped.
					GameSystem.Instance.AssetBundleManager.LoadSkillTexture(newIconName, asset => { if (newIconName == iconName) loadTextureFinished(asset); });
				}
			}
			else
			{
				Icon.mainTexture = null;
			}
		}

		if(NameLabel != null)
		{
			if(this.data.IsExist)
			{
				NameLabel.text = this.data.Name;
			}
			else
			{
				NameLabel.text = SystemTextExt.GetText(SystemText.SkillEmpty);
			}
		}

		if (RarityLabel != null)
		{
			if(this.data.IsExist)
			{
				string rarityText = string.Empty;
				// One star per rarity point, e.g. Rarity 3 gives three stars; 0 or less gives an
				// empty text.
				for (int rarity = 0 ; rarity < this.data.Rarity; rarity++)
				{
					rarityText += "★";
				}

				RarityLabel.text = rarityText;
			}
			else
			{
				RarityLabel.text = null;
			}
		}

		// With AddPowerLabelFkag set, the effect text is prefixed to the value label instead, so
		// this label is left as it is.
		if (PowerTextLabel != null && !AddPowerLabelFkag)
		{
			if(this.data.IsExist)
			{
				PowerTextLabel.text = this.data.Type.GetEffectValueText();
			}
			else
			{
				PowerTextLabel.text = null;
			}
		}

		if(PowerValueLabel != null)
		{
			string value;
			if(this.data.IsExist)
			{
				SkillType type = this.data.Type;
				// These types show up to three decimals without trailing zeros, e.g. 1.5000 as
				// 1.5; other types round to a grouped whole number, e.g. 12345 as 12,345 in a
				// culture using commas.
				if (type == SkillType.Dodge || type == SkillType.Counter || type == SkillType.Percentage)
				{
					float val = this.data.EffectValue;
					value = val.ToString("0.###");
				}
				else
				{
					value = this.data.EffectValue.ToString("N0");
				}

				if(AddPowerLabelFkag)
				{
					value = this.data.Type.GetEffectValueText() + " " + value;
				}
			}
			else
			{
				value = null;
			}

			PowerValueLabel.text = value;
		}

		if (CostLabel != null)
		{
			if(this.data.IsExist)
			{
				if(!this.data.IsSpSkill)
				{
					// SP skills show ALL instead of a cost; AddCpLabelFlag picks a prefixed format
					// by language, e.g. cost 12 in English gives CP: 12.
					CostLabel.text = string.Format(AddCpLabelFlag ? (LanguageSettings.IsJapanese ? "CP …{0}" : "CP: {0}") : "{0}", this.data.Cost.ToString());
				}
				else
				{
					CostLabel.text = "ALL";
				}
			}
			else
			{
				CostLabel.text = null;
			}
		}

		if(ReachIcon != null)
		{
			if (this.data.IsExist)
			{
				ReachIcon.gameObject.SetActive(true);
				// A range outside these six cases keeps the previous sprite.
				switch (this.data.Range)
				{
				case SkillRange.LongSingle:
				case SkillRange.LongAll:
					ReachIcon.spriteName = AtlasImage.icon_skill_long.GetName();
					break;
				case SkillRange.MiddleSingle:
				case SkillRange.MiddleAll:
					ReachIcon.spriteName = AtlasImage.icon_skill_middle.GetName();
					break;
				case SkillRange.ShortSingle:
				case SkillRange.ShortAll:
					ReachIcon.spriteName = AtlasImage.icon_skill_short.GetName();
					break;
				}
			}
			else
			{
				ReachIcon.gameObject.SetActive(false);
			}
		}

		if(RangeIcon != null)
		{
			if (this.data.IsExist)
			{
				RangeIcon.gameObject.SetActive(true);

				switch (this.data.Range)
				{
				case SkillRange.ShortAll:
				case SkillRange.MiddleAll:
				case SkillRange.LongAll:
					RangeIcon.spriteName = AtlasImage.icon_skill_multi.GetName();
					break;
				case SkillRange.ShortSingle:
				case SkillRange.MiddleSingle:
				case SkillRange.LongSingle:
					RangeIcon.spriteName = AtlasImage.icon_skill_single.GetName();
					break;
				}
			}
			else
			{
				RangeIcon.gameObject.SetActive(false);
			}
		}

		// レベルと経験値は切り離して更新する
		InitializeLevelAndExp(data);
	}

	public void InitializeLevelAndExp(SkillData data)
	{
		// Sets data again so a caller updating only level and experience keeps Data current.
		this.data = data;

		// レベル
		if (LevelLabel != null)
		{
			if (this.data.IsExist)
			{
				// Shows level over max, e.g. 4/10, or Lv.: 4/10 in English with AddLevelLabelFlag;
				// at max level the text takes the warning color.
				LevelLabel.text = string.Format(AddLevelLabelFlag ? (LanguageSettings.IsJapanese ? "Lv. …{0}" : "Lv.: {0}") : "{0}", string.Format(levelFormat, this.data.Level, this.data.LevelMax));

				if (this.data.IsLevelMax)
				{
					LevelLabel.color = AbstractRoot.WarningTextColor;
				}
				else
				{
					LevelLabel.color = AbstractRoot.DefaultTextColor;
				}
			}
			else
			{
				LevelLabel.text = null;
			}
		}




		// 経験値テキスト
		if (ExpLabel != null)
		{
			// At max level the experience text is emptied and the gauge below is hidden.
			if (this.data.IsExist && !this.data.IsLevelMax)
			{
				ExpLabel.text = string.Format(expFormat, this.data.ExpNow, this.data.ExpNext);
			}
			else
			{
				ExpLabel.text = null;
			}
		}

		// 経験値ゲージ
		if (ExpGauge != null)
		{
			ExpGauge.gameObject.SetActive(this.data.IsExist);

			if (this.data.IsExist)
			{
				if (!this.data.IsLevelMax)
				{
					ExpGauge.SetValue(this.data.ExpNow, this.data.ExpNext, false);
				}
				else
				{
					ExpGauge.gameObject.SetActive(false);
				}
			}
		}
	}


	/// <summary>
	/// Sets the texture when the load finishes (only while the drawer still shows that icon).
	/// </summary>
	private void loadTextureFinished(Object mainAsset)
	{
		// A null asset leaves the icon empty, since Initialize cleared it before loading.
		if (mainAsset != null)
		{
			Texture texture = mainAsset as Texture;
			Icon.mainTexture = texture;
		}
	}
}
