using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Once StartFadeIn is set, the Image on this object goes from clear to opaque over
/// FadeInDuration seconds of scaled time.
/// </summary>
public class UIFadeIn : MonoBehaviour
{
    public bool StartFadeIn;
    public float FadeInDuration = 1f;

    Image image;
    float fadeTime;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Start()
    {
        Color color = image.color;
        color.a = 0f;
        image.color = color;
    }

    void Update()
    {
        if (StartFadeIn)
        {
            fadeTime += Time.deltaTime;
            Color color = image.color;
            color.a = Mathf.Clamp01(fadeTime / FadeInDuration);
            image.color = color;
        }
    }
}
