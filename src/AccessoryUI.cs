using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One drawn layer of an item.
/// </summary>
public class AccessoryUI : MonoBehaviour
{
    /// <summary>
    /// Shows the given layer of the item with that id; id -1, or an item without that layer, shows
    /// nothing.
    /// </summary>
    public void SetWithLayer(AccesariesLayeredDB[] list, int id, int layer)
    {
        Image image = GetComponent<Image>();
        image.sprite = null;
        foreach (AccesariesLayeredDB item in list)
        {
            if (item.id == id && id != -1 && layer < item.layers.Length) image.sprite = item.layers[layer];
        }
        image.enabled = image.sprite != null;
    }
}
