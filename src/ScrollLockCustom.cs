using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The snapping carousel with buttons added at run time; the buttons are its items.
/// </summary>
public class ScrollLockCustom : ScrollController
{
    public List<Transform> bttn
    {
        get { return objList; }
    }

    public void AddChild(GameObject child)
    {
        child.transform.SetParent(scrollContent, false);
        AddChildToList();
    }

    /// <summary>
    /// The newest child of the content becomes the last button.
    /// </summary>
    public virtual void AddChildToList()
    {
        objList.Add(scrollContent.GetChild(scrollContent.childCount - 1));
    }

    /// <summary>
    /// Recomputes the stops at the end of the frame, once the layout has placed the buttons.
    /// </summary>
    public void UpdateScroll()
    {
        StartCoroutine(DelayOnEnable());
    }

    public void JumpToButton(int index)
    {
        targetH = points[index];
        scrollRect.horizontalNormalizedPosition = targetH;
    }
}
