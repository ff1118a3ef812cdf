/*
 * Public handlers set a touch flag and cache the value of the Slider on the same GameObject, and
 * getters expose both.
 */
using UnityEngine;

public class BottomSliderBar : MonoBehaviour
{
    private bool bTouchSlider = false;
    private float fSliderValue;

    public void PointerDown()
    {
        bTouchSlider = true;
    }

    public void PointerUp()
    {
        bTouchSlider = false;
    }

    public void ChangeValue()
    {
        fSliderValue = GetComponent<UnityEngine.UI.Slider>().value;
    }

    public void SetTouchSlider(bool _bTouch)
    {
        bTouchSlider = _bTouch;
    }

    public bool GetTouchSlider()
    {
        return bTouchSlider;
    }

    /// <summary>
    /// GetSliderValue returns the value cached by ChangeValue, so it reflects this assignment only
    /// after ChangeValue has run.
    /// </summary>
    public void SetSliderValue(float _fValue)
    {
        GetComponent<UnityEngine.UI.Slider>().value = _fValue;
    }

    public float GetSliderValue()
    {
        return fSliderValue;
    }
}
