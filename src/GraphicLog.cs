/*
 * MonoBehaviour with static mouse and ball positions shared by everyone, plus per-instance GUI
 * label fields.
 */
using UnityEngine;

public class GraphicLog : MonoBehaviour
{
	public static Vector3 vMousePos_ = new Vector3(0, 0);
	public static Vector3 vBallPos_ = new Vector3(0, 0);

	string strLabel = string.Empty;
	private float fCount;
	GUIStyle styleFont = new GUIStyle();
	Rect rectArea;
}
