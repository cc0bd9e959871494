/*
 * Shows a dictionary entry by passing its master item id, with a count of 1, to the required
 * ItemInfoDrawer on the same object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>図鑑の項目（アイテム）の表示</summary>
[RequireComponent(typeof(ItemInfoDrawer))]
public partial class UserDictInfoDrawer : MonoBehaviour
{
    private UserDict dict;

    public UserDict Dict
    {
        get { return dict; }
    }

    public void Initialize(UserDict dict)
    {
        this.dict = dict;
        // The entry's item must exist in the master, because its Id is read directly.
        GetComponent<ItemInfoDrawer>().Initialize(dict.MasterItem.Id, 1);
    }
}
