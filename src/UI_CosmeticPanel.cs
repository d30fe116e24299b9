/*
 * A scroll panel holding the slot and item prefabs that CosmeticController instantiates; adding a
 * child defers entirely to ScrollLockCustom.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_CosmeticPanel : ScrollLockCustom
{
    public GameObject slotPrefab;
    public GameObject itemPrefab;
    private List<GameObject> lockedList = new List<GameObject>();
    private List<GameObject> unlockedList = new List<GameObject>();

    public override void AddChildToList()
    {
        base.AddChildToList();
    }
}
