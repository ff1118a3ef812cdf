using UnityEngine;

/// <summary>
/// Walls of the play field as boxes on the block layer, and the field figures the other managers
/// lay out by.
/// </summary>
public class BoundManager : Singleton<BoundManager>
{
    public const float fFieldLeft = -360f;
    public const float fFieldRight = 360f;
    public const float fFieldTop = 408f;
    public const float fFieldBottom = -456f;

    private const float fWallThick = 100f;

    private GameObject objBoundGroup;

    /// <summary>
    /// Builds the four walls under the game canvas once; the boxes lie outside the field, so their
    /// inner faces are the field edges.
    /// </summary>
    public void SetBound()
    {
        if (objBoundGroup != null)
        {
            return;
        }

        objBoundGroup = new GameObject("BoundGroup");
        objBoundGroup.transform.SetParent(GlobalData.objCanvasGame.transform, false);

        float _fWidth = fFieldRight - fFieldLeft + fWallThick * 2f;
        float _fHeight = fFieldTop - fFieldBottom + fWallThick * 2f;
        float _fCenterY = (fFieldTop + fFieldBottom) * 0.5f;

        MakeWall("BoundLeft", GlobalData.TAG_BOUND, new Vector3(fFieldLeft - fWallThick * 0.5f, _fCenterY), new Vector2(fWallThick, _fHeight));
        MakeWall("BoundRight", GlobalData.TAG_BOUND, new Vector3(fFieldRight + fWallThick * 0.5f, _fCenterY), new Vector2(fWallThick, _fHeight));
        MakeWall("BoundTop", GlobalData.TAG_BOUND, new Vector3(0f, fFieldTop + fWallThick * 0.5f), new Vector2(_fWidth, fWallThick));
        MakeWall("BoundBottom", GlobalData.TAG_BOUNDBOTTOM, new Vector3(0f, fFieldBottom - fWallThick * 0.5f), new Vector2(_fWidth, fWallThick));
    }

    private void MakeWall(string _szName, string _szTag, Vector3 _vPosition, Vector2 _vSize)
    {
        GameObject _objWall = new GameObject(_szName, typeof(BoxCollider2D));
        _objWall.transform.SetParent(objBoundGroup.transform, false);
        _objWall.transform.localPosition = _vPosition;
        _objWall.tag = _szTag;
        _objWall.layer = GlobalData.LAYER_BLOCK;
        _objWall.GetComponent<BoxCollider2D>().size = _vSize;
    }

    /// <summary>
    /// True when the point lies outside the field; the point is then clamped to fBallOffset inside
    /// the edge it crossed.
    /// </summary>
    public bool CheckInnerBound(Vector3 _vPos, ref Vector3 _vInner)
    {
        if (_vPos.x >= fFieldLeft && _vPos.x <= fFieldRight && _vPos.y >= fFieldBottom && _vPos.y <= fFieldTop)
        {
            return false;
        }

        _vInner = new Vector3(Mathf.Clamp(_vPos.x, fFieldLeft + GlobalData.fBallOffset, fFieldRight - GlobalData.fBallOffset),
            Mathf.Clamp(_vPos.y, fFieldBottom + GlobalData.fBallOffset, fFieldTop - GlobalData.fBallOffset), _vPos.z);

        return true;
    }
}
