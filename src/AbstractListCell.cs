/*
 * Makes every XxxButtonClick method of a cell a button, with no name filtered out, and plays the
 * OK sound when the cell is touched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AbstractListCell : AbstractWidget
{
    /// <summary>セルの XxxButtonClick をボタンにする</summary>
    public void AddButtons()
    {
        addClickButtons(name => true);
    }

    /// <summary>セルを触った</summary>
    public virtual void OnClick()
    {
        playSE("se_ok");
    }
}
