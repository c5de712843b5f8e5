/*
 * Sprite-based progress bar. Init takes the full width from the parent renderer's size, and
 * SetProgress sets the slider width to that width times value (width 4 and value 0.25 give 1) and
 * writes the level text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpSliderProgress : MonoBehaviour
{
    SpriteRenderer parent;
    SpriteRenderer slider;
    Text levelTex;

    public void Init()
    {
        parent = GetComponent<SpriteRenderer>();
        slider = transform.Find("bg/slider").GetComponent<SpriteRenderer>();
        levelTex = transform.Find("level").GetComponent<Text>();

        slider.sortingLayerName = "Game";

        width_Max = parent.size.x;
    }

    float width_Max;

    public void SetProgress(float value, int level)
    {
        var v = slider.size;
        v.x = width_Max * value;
        slider.size = v;

        levelTex.text = level.ToString();
    }
}
