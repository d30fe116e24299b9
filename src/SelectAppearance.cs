/*
 * Keeps the skin and hair selection panels in step with the equipped cosmetics. One frame after
 * being enabled, it makes sure each list has a selection. After that, every frame it lights the
 * marker of the slot matching the equipped skin colour and hair style, and pushes the saved
 * cosmetic data to the character preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectAppearance : MonoBehaviour
{
    public CharacterUI characterUI;
    public SelectAppearanceSlots[] skinSlots;
    public SelectAppearanceSlots[] hairSlots;

    void OnEnable()
    {
        StartCoroutine(DelayEnable());
    }

    IEnumerator DelayEnable()
    {
        // Waits until the end of the frame, so the slots' OnEnable, which loads their items, has
        // already run.
        yield return new WaitForEndOfFrame();

        // Picks the first slot of a list only when no slot holds the equipped item, so the
        // player's choice is kept.
        if (skinSlots.Length > 0 && System.Array.FindIndex(skinSlots, s => s.id == GeneralGameController.instance.cosmetics.SkinColor) < 0)
        {
            skinSlots[0].ChooseThis();
        }

        if (hairSlots.Length > 0 && System.Array.FindIndex(hairSlots, s => s.id == GeneralGameController.instance.cosmetics.HairStyle) < 0)
        {
            hairSlots[0].ChooseThis();
        }
    }

    // Update is called once per frame
    void Update()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        // In each list, only the slot whose item id equals the equipped value shows its marker. If
        // no slot matches, all markers are hidden.
        for (int i = 0; i < skinSlots.Length; i++)
        {
            if(GeneralGameController.instance.cosmetics.SkinColor == skinSlots[i].item.id)
            {
                skinSlots[i].selected.SetActive(true);
            }
            else
            {
                skinSlots[i].selected.SetActive(false);
            }
        }

        for (int i = 0; i < hairSlots.Length; i++)
        {
            if (GeneralGameController.instance.cosmetics.HairStyle == hairSlots[i].item.id)
            {
                hairSlots[i].selected.SetActive(true);
            }
            else
            {
                hairSlots[i].selected.SetActive(false);
            }
        }

        if (characterUI != null)
        { 
            characterUI.SetCosmetic(SaveLoadHandler.cosmeticData);
        } else
        {
            Debug.LogError("characterUI missing");
        }
    }

}
