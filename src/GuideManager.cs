using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Aim guide: a line from the launch point to the first wall or brick in the aim direction, shown
/// while aiming in guide mode 0.
/// </summary>
public class GuideManager : Singleton<GuideManager>
{
    private const float fGuideWidth = 4f;
    private const float fGuideMaxLength = 2000f;

    private Image imgGuide;

    public bool GetGuideMode()
    {
        return UserData.SAVE_DATA.GuideMode == 0;
    }

    public void SetGuideMode()
    {
        if (!GetGuideMode())
        {
            HideGuide();
        }
    }

    public void ShowGuide(Vector3 _vStart, Vector3 _vDirection)
    {
        if (!GetGuideMode())
        {
            HideGuide();
            return;
        }

        if (imgGuide == null)
        {
            imgGuide = new GameObject("Guide", typeof(Image)).GetComponent<Image>();
            imgGuide.transform.SetParent(GlobalData.objCanvasGame.transform, false);
        }

        float _fLength = fGuideMaxLength;
        RaycastHit2D _hit = Physics2D.Raycast(_vStart, _vDirection, fGuideMaxLength, GlobalData.LayerMaskBlock);
        if (_hit)
        {
            _fLength = _hit.distance;
        }

        imgGuide.color = BallData.GetGuideColor(PlayerManager.Instance.GetCurrentBallid());
        imgGuide.rectTransform.sizeDelta = new Vector2(fGuideWidth, _fLength);
        // The image is centred halfway along the line and turned from upright to the aim.
        imgGuide.transform.position = _vStart + _vDirection * (_fLength * 0.5f);
        imgGuide.transform.rotation = Quaternion.Euler(0f, 0f, ExFunction.Vector2ToDegree(_vDirection) - 90f);
        imgGuide.gameObject.SetActive(true);
    }

    public void HideGuide()
    {
        if (imgGuide != null)
        {
            imgGuide.gameObject.SetActive(false);
        }
    }
}
