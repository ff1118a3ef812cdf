/*
 * Help popup with no buttons of its own. Static flags let outside code see that it is open and ask
 * it to close; Update closes it on the frame after Backkey.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupHelp : Popup
{
    private static bool bBack = false;

    private static bool bOnPopup;

    #region UnityBaseFunctions

    private void Start()
    {

        // Resetting here stops a back press left over from an earlier instance from closing this
        // one.
        bBack = false;
        bOnPopup = true;
    }

    private void OnDestroy()
    {
        bOnPopup = false;
    }

    private void Update()
    {
        if (bBack)
        {

            Close();

        }

    }

    #endregion

    #region inline

    public static void Backkey()
    {
        bBack = true;
    }

    public static bool GetOnPopup()
    {
        return bOnPopup;
    }


    #endregion
}
