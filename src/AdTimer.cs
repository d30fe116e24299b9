using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

/// <summary>
/// Raises WhenFillIsMax every frame while the fill image is exactly full, not once.
/// </summary>
public class AdTimer : MonoBehaviour
{
    public float TimerSpeed = 0.01f;
    public GameObject Fill;

    public UnityEvent WhenFillIsMax;
    void Start()
    {
    }

    void Awake()
    {        
    }

    // Update is called once per frame
    void Update()
    {
        if (Fill.GetComponent<Image>().fillAmount == 1)
        {
            //Do something when filled
            WhenFillIsMax.Invoke();  
        }
    }
}
