/*
 * Quit confirmation. Unless ads were removed (NoADS is 0), it hides the top banner and shows the
 * middle one while open, then reverses this when destroyed. Yes quits the application, No closes
 * the popup and the third button opens the more-games URL. Static flags report whether it is open
 * and let Backkey close it on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class PopupQuit : Popup
{
    private static bool bBack = false;
    private static bool bOnPopup;

    #region UnityBaseFunctions

    private void Start()
    {
        if(UserData.SAVE_DATA.NoADS == 0)
        {
            AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.TOP).HideAD();
            AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.MIDDLE).ShowAD();
        }

        bBack = false;
        bOnPopup = true;

    }

    private void OnDestroy()
    {
        // Checks the same flag as Start, so the banners are only restored when they were swapped.
        if(UserData.SAVE_DATA.NoADS == 0)
        {
            AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.TOP).ShowAD();
            AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.MIDDLE).HideAD();

        }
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

    #region ButtonFunctions

    public void ButtonNo()
    {
        Close();
    }

    public void ButtonYes()
    {
        // Application.Quit has no effect when running in the Unity editor.
        Application.Quit();
    }

    public void ButtonMoreGame()
    {
        // Trimmed so stray whitespace in the stored URL doesn't reach OpenURL.
        Application.OpenURL(GlobalData.szMoreGameURL.Trim());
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
