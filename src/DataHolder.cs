/*
 * Asset listing items, each an object reference paired with a lock state; PopUpSelectItem loads it
 * through Resources and reads each item as a sprite.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DataHolder", menuName = "ScriptableObject Data/Data Holder")]
public class DataHolder : ScriptableObject
{
    public List<Item> items;
}

[System.Serializable]
public class Item //class is used because we cant serialize 2 different types in list
{
    public Object item;
    public ItemState.StateOfItemEnum lockedType; //locked, new, none
}
