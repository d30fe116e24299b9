/*
 * Drives a horizontal ScrollRect carousel: items near the viewport centre are scaled up, and the
 * scroll position snaps to the nearest item once dragging stops or slows. OnEnable reads the
 * viewport offsets, then after the frame ends collects the items and turns each item's x position
 * into a normalized snap point. Update moves the ScrollRect toward the chosen snap point,
 * FixedUpdate rescales the items and reports focus changes, and OnDrag and DragEnd toggle the flag
 * that holds snapping off while dragging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour
{
    public bool getContentChild;
    public List<Transform> objList = new List<Transform>();
    public ScrollRect scrollRect;
    public Transform scrollContent;
    

    private bool isDraging;
    /// <summary>
    /// Normalized horizontal position that Update lerps toward while LerpH is set.
    /// </summary>
    protected float targetH;

    private bool LerpH = true;
    private bool snapInH = true;

    private float startoffset;
    private float enlargeOffset;

    private RectTransform contentRect;
    private HorizontalLayoutGroup layout;

    [Range(0, 1)]
    public float focusRange;
    public float scaleBig;
    public float scaleSmall;

    protected float[] points;
    private float ContentWidth;

    private int previousItemIndex;

    void Awake()
    {
        // When items are added from code, any children placed in the scene are removed and the
        // list starts empty.
        if(!getContentChild)
        {
            objList.Clear();
            for (int i = 0; i < scrollContent.childCount; i++)
            {
                Destroy(scrollContent.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Called on enable, because DelayOnEnable uses the layout and offsets set here.
    /// </summary>
    public void Init()
    {
        contentRect = scrollContent.GetComponent<RectTransform>();
        layout = scrollContent.GetComponent<HorizontalLayoutGroup>();
        
        // Half the viewport width, used as the margin on each side when turning item x positions
        // into points.
        startoffset = scrollRect.gameObject.GetComponent<RectTransform>().rect.width * 0.5f;
        enlargeOffset = scrollRect.transform.position.x;
    }

    void OnEnable()
    {
        Init();
        StartCoroutine(DelayOnEnable());
    }

    protected IEnumerator DelayOnEnable()
    {
        // Waits for the frame to end so the layout group has placed the children before their
        // positions are read.
        yield return new WaitForEndOfFrame();
        if (getContentChild)
        {
            objList.Clear();
            for (int i = 0; i < scrollContent.childCount; i++)
            {
                objList.Add(scrollContent.GetChild(i));
            }
        }
        if(objList.Count>0)
        {
            points = new float[objList.Count];

            float contentSize = FindContentWidth();
            for (int i = 0; i < objList.Count; i++)
            {
                // Maps an item's local x into 0..1 over the scrollable range; for example viewport
                // 400 (offset 200), content 1000 and item x 500 give (500-200)/(1000-400) = 0.5.
                points[i] = ((objList[i].localPosition.x - startoffset) / (contentSize - (startoffset * 2)));
            }
        }
        else
        {
            // With no items, a single point 0 keeps FindNearest and the indexing in Update valid.
            points = new float[] { 0 };
        }
       
    }

    void FixedUpdate()
    {
        float MaxSize = 0;
        foreach (Transform item in objList)
        {

            // Distance of the item's world x from half the scroll rect's world x, which Init read.
            float itemOffset = Mathf.Abs((item.position.x - enlargeOffset/2)); // just position
            // Clamping to 1/focusRange and then multiplying by focusRange maps the distance to
            // 0..1; with focusRange 0.01, a distance of 50 gives 0.5 and any distance of 100 or
            // more gives 1.
            itemOffset = Mathf.Clamp(itemOffset, 0, 1f / focusRange) * focusRange;
            // Scale runs from scaleBig at the centre to scaleBig-(1-scaleSmall) far away; with
            // scaleBig 1.2 and scaleSmall 0.6, 0.5 gives 1.0 and 1 gives 0.8.
            itemOffset = scaleBig - itemOffset * (1 - scaleSmall);

            if (itemOffset > MaxSize)
            {
                MaxSize = itemOffset;
            }

            Vector3 tmpScale = new Vector3(itemOffset, itemOffset, itemOffset);
            if (item.localScale != tmpScale)
            {
                item.localScale = tmpScale;
            }
        }

        var item_index = FindNearest(scrollRect.horizontalNormalizedPosition, points);
        // Index 0 is never reported, and previousItemIndex is updated every step so each change
        // fires once.
        if (previousItemIndex != item_index && item_index != 0)
        {
            onFocusChanged(item_index);

        }

        previousItemIndex = item_index;
    }

    void Update()
    {
        if (LerpH)
        {
            // The lerp factor is 100*elasticity*deltaTime; elasticity 0.1 at 60 fps moves about
            // 17% of the gap per frame, and a factor above 1 jumps straight to the target.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetH, 100 * scrollRect.elasticity * Time.deltaTime);
            if (Mathf.Approximately(scrollRect.horizontalNormalizedPosition, targetH) == true)
            {
                LerpH = false;
            }
        }
        if (!isDraging && points != null)
        {
            // A fling between the ends: from speed 100 up to 1200 the target follows the nearest
            // point and motion stops within 0.005 of it, while above 1200 the scroll is left to
            // coast.
            if (scrollRect.velocity.magnitude > 100 && (scrollRect.horizontalNormalizedPosition > 0 && scrollRect.horizontalNormalizedPosition < 0.99f))
            {
                if (scrollRect.velocity.magnitude <= 1200 && scrollRect.horizontal == true && snapInH == true)
                {

                    targetH = points[FindNearest(scrollRect.horizontalNormalizedPosition, points)];
                    if (Mathf.Abs(scrollRect.horizontalNormalizedPosition - targetH) <= 0.005f)
                    {
                        scrollRect.velocity = Vector2.zero;
                    }
                }
            }
            else
            {
                // Slow or at an end: pick the nearest point, stop the ScrollRect's own motion and
                // start lerping.
                if (scrollRect.horizontal && snapInH == true)
                {
                    targetH = points[FindNearest(scrollRect.horizontalNormalizedPosition, points)];
                    LerpH = true;
                    scrollRect.velocity = Vector2.zero;
                }
            }
        }
    }

    public void onFocusChanged(int index)
    {
        Debug.Log(index);
    }

    public void DragEnd()
    {
        isDraging = false;
    }

    public void OnDrag()
    {
        isDraging = true;
        // Stops any running lerp so it doesn't fight the drag.
        LerpH = false;
    }

    /// <summary>
    /// Returns the index of the closest value; ties keep the lower index, and a null or empty array
    /// gives 0.
    /// </summary>
    protected int FindNearest(float f, float[] array)
    {
        float distance = Mathf.Infinity;
        int output = 0;
        if (array != null && array.Length > 0)
        {
            for (int index = 0; index < array.Length; index++)
            {
                if (Mathf.Abs(array[index] - f) < distance)
                {
                    distance = Mathf.Abs(array[index] - f);
                    output = index;
                }
            }
        }
        return output;
    }

    /// <summary>
    /// The sum is each item width plus one spacing per item; for example three 200-wide items with
    /// spacing 20 give 660, and the content is resized to that before the value is returned.
    /// </summary>
    public float FindContentWidth()
    {
        float sumWidth = 0;
        float contentLeft = layout.padding.left;
        float contentRight = layout.padding.right;
        float spacing = layout.spacing;
        for (int i = 0; i < objList.Count; i++)
        {
            ContentWidth = objList[i].GetComponent<RectTransform>().rect.width;
            sumWidth += ContentWidth + spacing;
        }
        contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sumWidth);
        return sumWidth;
    }

    /// <summary>
    /// Instantiates the item under the content and adds it to objList; points are built only in
    /// DelayOnEnable, so the new item gets a snap point at the next enable.
    /// </summary>
    public GameObject AddContent(GameObject item)
    {
        if (item != null)
        {
            var newItem = Instantiate(item, scrollContent);
            objList.Add(newItem.transform);
            return newItem;
        }
        return null;
    }
}
