using UnityEngine;

/// <summary>
/// Values the scripts share, and the two canvases that the start builds.
/// </summary>
public class GlobalData
{
    #region Ball

    public const float fBallMoveSpeed = 1200f;
    public const float fBallGoToStartTime = 0.3f;
    /// <summary>
    /// How far short of a surface a ball stops, so the next ray does not start on the collider.
    /// </summary>
    public const float fBallOffset = 0.5f;
    public const float fCanvasScale = 1f;

    #endregion

    #region Layers and tags

    public const int LAYER_BLOCK = 8;
    public const int LAYER_ITEM = 9;
    /// <summary>
    /// Walls and bricks.
    /// </summary>
    public const int LayerMaskBlock = 1 << LAYER_BLOCK;
    public const int LayerMaskItem = 1 << LAYER_ITEM;

    public const string TAG_BOUND = "Bound";
    public const string TAG_BOUNDBOTTOM = "BoundBottom";
    public const string TAG_BLOCK = "Block";
    public const string TAG_ITEMBALLPLUS = "ItemBallPlus";
    public const string TAG_ITEMARROW = "ItemArrow";

    #endregion

    public static GameObject objCanvasMainMenu;
    public static GameObject objCanvasGame;

    public const string szMoreGameURL = "https://play.google.com/store/apps";
}
