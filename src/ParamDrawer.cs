using UnityEngine;

/// <summary>
/// 能力値描画クラス.
/// </summary>
public class ParamDrawer : MonoBehaviour
{
	/// <summary>経験値ゲージ.</summary>
	public AbstractGauge ExpGauge;

	/// <summary>経験値ラベル.</summary>
	public UILabel ExpLabel;
	private const string expLabelFormat = "{0}/{1}";
	public string ExpLabelFormat;

	/// <summary>レベルラベル.</summary>
	public UILabel LevelLabel;
	private const string levelLabelFormat = "Lv.{0}";

	/// <summary>レベルアップ表示.</summary>
	public UISprite UpArrow;

	/// <summary>描画データ.</summary>
	private AnimalData.Param param;

	/// <summary>ブースト値.</summary>
	private int boostLevel;

	/// <summary>経験値加算アニメーション残量.</summary>
	private int addExpValue;

	/// <summary>スキップ指示.</summary>
	public bool IsSkip;

	// レベルの限界突破の色.
	private Color limitBefoer = UnityUtility.MakeColor(4, 125, 49, 255);

	/// <summary>レベルのヘッダラベル.</summary>
	public UILabel LevelHeaderLabel;

	/// <summary>カットインの戦闘後エフェクト.</summary>
	public bool CutInFlag = false;

	/// <summary>
	/// プロパティ.
	/// </summary>
	public AnimalData.Param Param { get { return param; } }

	/// <summary>
	/// アニメーション中か.
	/// </summary>
	public bool IsAnimation { get { return addExpValue > 0; } }

	/// <summary>
	/// 描画.
	/// </summary>
	private void Update()
	{
		if (addExpValue > 0)
		{
			int exp = IsSkip ? addExpValue : 1;
			addExp(exp);
			addExpValue -= exp;
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize(AnimalData.Param param, int boostLevel = 0)
	{
		this.param = param;
		this.boostLevel = boostLevel;
		if (UpArrow != null)
		{
			UpArrow.gameObject.SetActive(false);
		}

		// レベルラベル更新.
		refleshLevelLabel(0);

		// 経験値ゲージ描画.
		updateExpGauge();
	}

	/// <summary>
	/// 経験値ゲージ更新.
	/// </summary>
	private void updateExpGauge()
	{
		if (ExpGauge != null)
		{
			if (!param.IsLimitLevel)
			{
				ExpGauge.gameObject.SetActive(true);
				ExpGauge.SetValue(param.Exp, param.NextExp);
			}
			else
			{
				ExpGauge.gameObject.SetActive(false);
			}
		}
		if (ExpLabel != null)
		{
			if (!param.IsLimitLevel)
			{
				string format;
				if (!string.IsNullOrEmpty(ExpLabelFormat))
				{
					SystemText text = EnumUtility.Parse<SystemText>(ExpLabelFormat);
					format = text.GetText();
				}
				else
				{
					format = expLabelFormat;
				}
				ExpLabel.text = string.Format(format, param.Exp, param.NextExp);
			}
			else
			{
				ExpLabel.text = null;
			}
		}
	}

	/// <summary>
	/// レベルラベルの再更新.
	/// </summary>
	private void refleshLevelLabel(ushort oldLevel = 0)
	{
		if (LevelLabel != null)
		{
			string levelText = string.Format(levelLabelFormat, param.Now);
			string beforeText = string.Format(levelLabelFormat, oldLevel);

			Color color;
			if (param.IsLimitLevel)
			{
				color = AbstractRoot.WarningTextColor;
			}
			else if (param.Now < param.Max)
			{
				// 中間離脱.
				color = limitBefoer;
			}
			else {
				color = AbstractRoot.DefaultTextColor;
			}

            Color effectColor;
            effectColor = LevelLabel.effectColor = Color.white;

#if !(UNITY_ANDROID || UNITY_IPHONE || UNITY_EDITOR)
            if (BattleModePanel.EffectLocked == false)
#endif // UNITY_ANDROID || UNITY_IPHONE

			if (oldLevel > 0 && param.Now > oldLevel && CutInFlag)
			{
				levelText = beforeText + "→" + levelText;
				LevelLabel.color = AbstractRoot.DefaultTextColor;
				LevelLabel.effectColor = Color.yellow;
			}
			else
			{
				LevelLabel.color = color;
				LevelLabel.effectColor = effectColor;
			}

			if (boostLevel !=0)
			{
				levelText += boostLevel > 0 ? "+" : "-";
				levelText += Mathf.Abs(boostLevel);
			}

			LevelLabel.text = levelText;

			if (LevelHeaderLabel != null)
			{
			 	LevelHeaderLabel.color = color;
				LevelHeaderLabel.effectColor = effectColor;
			}
		}
	}

	/// <summary>
	/// レベルラベルの再更新.
	/// </summary>
	public void RefleshLevelLabel()
	{
		refleshLevelLabel();
	}

	/// <summary>
	/// 経験値加算.
	/// </summary>
	public void AddExp(int exp, bool isExpValueAnimation)
	{
		// 強化演出.
		if (UpArrow != null)
		{
			UpArrow.gameObject.SetActive(true);
			TweenScale scale = UpArrow.GetComponent<TweenScale>();
			if (scale != null)
			{
				scale.ResetToBeginning();
				scale.PlayForward();
			}
			TweenAlpha alpha = UpArrow.GetComponent<TweenAlpha>();
			if (alpha != null)
			{
				alpha.ResetToBeginning();
				alpha.PlayForward();
			}
		}

		if (isExpValueAnimation)
		{
			addExpValue += exp;
		}
		else
		{
			addExp(exp);
		}
	}

	/// <summary>
	/// 経験値加算.
	/// </summary>
	private void addExp(int exp)
	{
		int old = param.Now;

		param.AddExp(exp);

		refleshLevelLabel((ushort)old);
		updateExpGauge();
	}
}
