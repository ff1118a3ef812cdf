/*
 * Language picker. A button press maps its index to a language, saves that choice and reloads the
 * text data. Every frame, the button for the saved language is drawn at full brightness and the
 * rest are dimmed. Static flags report whether the popup is open and let Backkey close it on the
 * next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupLanguage : Popup
{
    [SerializeField]
    private GameObject[] buttonLanguage;


    private static bool bBack = false;

    private static bool bOnPopup;

    #region UnityBaseFunctions

    private void Start()
    {
        bBack = false;
        bOnPopup = true;
        

    }

    /// <summary>
    /// Colours the buttons once before the first frame, so no frame shows stale highlights.
    /// </summary>
    private void Awake()
    {
        UpdateButtonColor();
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

        // Recoloured every frame, so the highlight follows a language change on the frame after a
        // press.
        UpdateButtonColor();
    }

    #endregion



    #region ButtonFunctions

    public void ButtonSetLanguage(int _nType)
    {
        // Saving and reloading happen only when the picked language differs from the stored one,
        // so tapping the current language does nothing.
        if (UserData.SAVE_DATA.LanguageType != TextData.GetSystemLanguage(_nType))
        {
            UserData.SAVE_DATA.LanguageType = TextData.GetSystemLanguage(_nType);
            UserData.Save();
            TextData.Load(UserData.SAVE_DATA.LanguageType);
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

    #region PrivateFunctions

    private void UpdateButtonColor()
    {
        for(int i = 0; i < buttonLanguage.Length; i++)
        {
            // The button index is compared with the saved language's index from TextData.GetIDX;
            // this assumes the button order matches those indices.
            if(i == TextData.GetIDX(UserData.SAVE_DATA.LanguageType))
            {
                buttonLanguage[i].GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
            else
            {
                buttonLanguage[i].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            }
        }
    }

    #endregion
}
