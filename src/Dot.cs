using TMPro;
using UnityEngine;

/// <summary>
/// A hold: shows its colour and, when it has one, its lifetime in seconds.
/// </summary>
public class Dot : MonoBehaviour
{
    public int colorID;
    public Color[] randomColors;
    public bool giveRandomColorOnStart = true;
    public SpriteRenderer spriteRenderer;
    public TextMeshPro timeTxt;

    /// <summary>
    /// Seconds the hold lasts; -1 means it has no lifetime.
    /// </summary>
    [SerializeField]
    private float lifeTime = -1;

    void Start()
    {
        if (giveRandomColorOnStart)
        {
            colorID = Random.Range(0, randomColors.Length);
            Init();
        }
    }

    public void SetTime(float seconds)
    {
        lifeTime = seconds;
    }

    public void Reset()
    {
        gameObject.SetActive(true);
        Init();
    }

    public void Init()
    {
        if (randomColors.Length > 0) spriteRenderer.color = randomColors[colorID];
        timeTxt.text = lifeTime < 0 ? string.Empty : Mathf.RoundToInt(lifeTime).ToString();
    }
}
