/*
 * Plays a short three-frame sprite effect stretched across a row or column of a UI area, then
 * destroys its own GameObject. ShowEffect sizes and places the rect and then starts the coroutine,
 * which changes the sprite every fFrameSecond.
 */
using System.Collections;
using UnityEngine;

public class EffectArrow : MonoBehaviour
{
    private RectTransform myRectTransform;
    private bool bIsVertical;
    private UnityEngine.UI.Image myImage;

    [SerializeField]
    private Sprite[] sprEffectFrame;

    [SerializeField]
    private float fFrameSecond = 0.05f;

    private void Awake()
    {
        myRectTransform = GetComponent<RectTransform>();
        myImage = GetComponent<UnityEngine.UI.Image>();
    }

    public void ShowEffect(bool _bVertical, Vector3 _vPosition)
    {
        bIsVertical = _bVertical;

        // The vertical case uses height 864 and takes x from _vPosition; the horizontal case uses
        // height 720 and takes y, so only one axis of the position is read.
        if (bIsVertical)
        {
            myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, 864f);
            // Rotate adds to the current rotation, so each vertical call turns the rect a further
            // 90 degrees.
            myRectTransform.Rotate(new Vector3(0f, 0f, 90f));
            transform.localPosition = new Vector3(_vPosition.x, -24f, 0f);
        }
        else
        {
            myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, 720f);
            transform.localPosition = new Vector3(0f, _vPosition.y, 0f);
        }

        StartCoroutine(EffectRoutine());
    }

    /// <summary>
    /// Runs four waits in total, 0.2 s at the default 0.05 s; sprEffectFrame must hold at least
    /// three sprites.
    /// </summary>
    private IEnumerator EffectRoutine()
    {
        yield return new WaitForSeconds(fFrameSecond);
        myImage.sprite = sprEffectFrame[0];
        yield return new WaitForSeconds(fFrameSecond);
        myImage.sprite = sprEffectFrame[1];
        yield return new WaitForSeconds(fFrameSecond);
        myImage.sprite = sprEffectFrame[2];
        yield return new WaitForSeconds(fFrameSecond);

        Destroy(gameObject);
    }
}
