using UnityEngine;
using System.Collections;

// The HP bar over a BattleUnit (guiHpProgress): the slider is a child, so that this object keeps counting while the bar is hidden.
public class HPProgressBar : MonoBehaviour
{
    public UISlider slider;

    float showTime = 0.0f;

    public void SetHP(float rate)
    {
        slider.sliderValue = rate;
    }

    public void SetVisible(bool visible)
    {
        showTime = 0.0f;
        slider.gameObject.SetActiveRecursively(visible);
    }

    public void SetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    public void Show(float seconds)
    {
        SetVisible(true);
        showTime = seconds;
    }

    void Update()
    {
        if (showTime <= 0.0f)
            return;

        showTime -= Time.deltaTime;
        if (showTime <= 0.0f)
            SetVisible(false);
    }
}
