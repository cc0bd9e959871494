/*
 * Lets the player pick a quantity with step buttons, a Max button or typed text, and shows the
 * resulting total and the balance after it. Every change goes through setNum, which clamps the
 * number and redraws all labels. The text field's change event feeds typed numbers back into
 * setNum. Decision hands the current number to the caller's callback and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>数の入力: ＋－と直接入力で 1..max を選び、決定で呼び出し元に返す</summary>
public partial class NumInputPanel : AbstractPanel
{
    public enum Mode
    {
        ItemSelectAmber,
        ItemSelectJobPoint,
        ItemFusion,
        NormalShop,
        ChargesShop,
    }

    public UILabel NumLabel;
    public UILabel TotalLabel;
    public UILabel AfterLabel;
    public UIInput NumInput;

    private Mode mode;
    private int have;
    private int num;
    private int max;
    private float price;
    private int totalMax;
    private Action<int> inputFinished;

    /// <param name="have">今の所持（お金・ジェム・ポイント）</param>
    /// <param name="now">今の数</param>
    /// <param name="max">選べる最大数</param>
    /// <param name="price">1個あたりの値段かポイント</param>
    /// <param name="totalMax">合計の上限（0 なら無し）</param>
    public void Initialize(Mode mode, int have, int now, int max, float price, int totalMax, Action<int> inputFinished)
    {
        this.mode = mode;
        this.have = have;
        this.max = max;
        this.price = price;
        this.totalMax = totalMax;
        this.inputFinished = inputFinished;
        GameObject inputObject = AddChild(transform, "NumInput");
        NumInput = inputObject.GetComponent<UIInput>();
        if (NumInput == null)
        {
            NumInput = inputObject.AddComponent<UIInput>();
        }
        // Registered before the first setNum. Any change event raised when setNum writes the field
        // finds the value equal to num, so it does nothing.
        EventDelegate.Add(NumInput.onChange, inputChanged);
        initialize();
        setNum(now);
    }

    /// <summary>合計（値段×数、上限つき）</summary>
    private int total
    {
        get
        {
            // Example: price 100 and num 3 give 300. With totalMax 250 the total is 250, and
            // totalMax 0 leaves it unclamped.
            int value = UnityUtility.FloatToInt(UnityUtility.MultipleFloat(price, num));
            return totalMax != 0 ? UnityUtility.Range(0, totalMax, value) : value;
        }
    }

    private void setNum(int value)
    {
        // Clamped to 1..max, e.g. 15 with max 10 becomes 10 and -9 becomes 1. When max is 0 the
        // range is 0..0, so num is 0.
        num = UnityUtility.Range(Math.Min(1, max), max, value);
        NumLabel = AddLabel(transform, "NumLabel", num.ToString());
        TotalLabel = AddLabel(transform, "TotalLabel", string.Format("{0:#,0}", total));
        bool isPay = mode == Mode.NormalShop || mode == Mode.ChargesShop;
        // Shop modes subtract the total from have, e.g. 1,000 minus 300 shows 700. The other item
        // modes add the total, and fusion shows nothing.
        AfterLabel = AddLabel(transform, "AfterLabel", mode == Mode.ItemFusion ? "" : string.Format("{0:#,0}", isPay ? have - total : have + total));
        if (NumInput.value != num.ToString())
        {
            NumInput.value = num.ToString();
        }
    }

    private void inputChanged()
    {
        int value;
        // Text that is not a number, or that equals the current number, is ignored and the field
        // keeps what was typed.
        if (int.TryParse(NumInput.value, out value) && value != num)
        {
            setNum(value);
        }
    }

    public void PlusButtonClick()
    {
        setNum(num + 1);
        playSE("se_input");
    }

    public void MinusButtonClick()
    {
        setNum(num - 1);
        playSE("se_input");
    }

    public void Plus10ButtonClick()
    {
        setNum(num + 10);
        playSE("se_input");
    }

    public void Minus10ButtonClick()
    {
        setNum(num - 10);
        playSE("se_input");
    }

    public void MaxButtonClick()
    {
        setNum(max);
        playSE("se_input");
    }

    /// <summary>決定: 数を返して閉じる</summary>
    public void DecisionButtonClick()
    {
        playSE("se_ok");
        if (inputFinished != null)
        {
            // The callback is optional, and the panel closes either way.
            inputFinished(num);
        }
        Close();
    }
}
