/*
 * Options screen. UpdateUI runs on Awake and again every frame, so the guide, sound and sign-in
 * buttons, the version text and the last-save time always reflect the current saved data,
 * PlayerPrefs and sign-in state. Button handlers only write that state or call the managers and
 * leave the redraw to the next frame. The cloud save and load buttons also show a connect popup
 * until GPGSManager stops reporting progress. Static flags report whether the popup is open and
 * let Backkey close it on the following frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupOption : Popup
{
    [SerializeField]
    private GameObject buttonGuide1;
    [SerializeField]
    private GameObject buttonGuide2;

    [SerializeField]
    private GameObject buttonSoundOn;
    [SerializeField]
    private GameObject buttonSoundOff;

    [SerializeField]
    private GameObject buttonLogin;
    [SerializeField]
    private GameObject buttonLogout;

    private static bool bBack = false;

    private static bool bOnPopup;

    [SerializeField]
    private Text textAppVersion;

    [SerializeField]
    private Text textUserID;

    [SerializeField]
    private Text textLastSave;

    private static System.Action<string> py;
    #region UnityBaseFunctions

    private void Awake()
    {
        bBack = false;
        bOnPopup = true;

        UpdateUI();
       
        

    }

    private void Update()
    {
        if (bBack)
        {
            Close();
        }

        UpdateUI();

    }

    private void UpdateUI()
    {
        // Guide mode is shown as a pair of buttons: the active mode is drawn at full brightness
        // and the other is dimmed to half.
        if (GuideManager.Instance.GetGuideMode())
        {
            buttonGuide1.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            buttonGuide2.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        }
        else
        {
            buttonGuide1.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            buttonGuide2.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install the SoundOn button
        // is the one shown.
        if(PlayerPrefs.GetInt("OptionSoundOff") == 0)
        {
            buttonSoundOn.SetActive(true);
            buttonSoundOff.SetActive(false);
        }
        else
        {
            buttonSoundOn.SetActive(false);
            buttonSoundOff.SetActive(true);
        }

        if(GPGSManager.Instance.isAuthenticated)
        {
            this.buttonLogin.SetActive(false);
            this.buttonLogout.SetActive(true);
        }
        else
        {
            this.buttonLogin.SetActive(true);
            this.buttonLogout.SetActive(false);
        }

        this.textAppVersion.text = "AOS ver " + Application.version;
        this.textUserID.text = "USER ID(1234567890)";

        // A stored time of zero or less means no save has been recorded, so the label is hidden
        // rather than showing a date.
        if(UserData.SAVE_DATA.LastSaveTime <= 0L)
        {
            this.textLastSave.gameObject.SetActive(false);
        }
        else
        {
            this.textLastSave.gameObject.SetActive(true);

            // The stored value is read as DateTime ticks.
            System.DateTime selected_time = new System.DateTime(UserData.SAVE_DATA.LastSaveTime);
            // The D2 formats pad to two digits, so a month of 3 and a minute of 7 print as 03 and
            // 07.
            this.textLastSave.text = TextData.GetText(59) + " : " + string.Format("{0}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", selected_time.Year, selected_time.Month, selected_time.Day, selected_time.Hour, selected_time.Minute, selected_time.Second);
        }
    }

    #endregion

    #region ButtonFunctions

    public void ButtonSetGuide1()
    {
        UserData.SAVE_DATA.GuideMode = 0;
        UserData.Save();
        // The save data is written first so that SetGuideMode can pick up the new mode.
        GuideManager.Instance.SetGuideMode();
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
    }

    public void ButtonSetGuide2()
    {
        UserData.SAVE_DATA.GuideMode = 1;
        UserData.Save();
        GuideManager.Instance.SetGuideMode();
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
    }

    public void ButtonSoundOn()
    {
        // Writing 1 makes UpdateUI swap to the SoundOff button on the next frame; ButtonSoundOff
        // writes 0 and swaps back.
        PlayerPrefs.SetInt("OptionSoundOff", 1);
    }

    public void ButtonSoundOff()
    {
        PlayerPrefs.SetInt("OptionSoundOff", 0);

        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
    }

    public void ButtonHelp()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        // Help and Language open as new popups on the main menu canvas, on top of this one, which
        // stays open.
        GameObject.Instantiate(Resources.Load("Prefabs/Popup/PopupHelp", typeof(GameObject)), GlobalData.objCanvasMainMenu.transform);

    }

    public void ButtonLanguage()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        GameObject.Instantiate(Resources.Load("Prefabs/Popup/PopupLanguage", typeof(GameObject)), GlobalData.objCanvasMainMenu.transform);
    }

    public void ButtonSave()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        // The connect popup routine is started before the cloud call. It waits at least 0.3 s and
        // then closes the popup once GetProgress turns false.
        StartCoroutine(PopupConnectRoutine());
        GPGSManager.Instance.SaveToCloud(true);
    }

    public void ButtonLoad()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        StartCoroutine(PopupConnectRoutine());
        GPGSManager.Instance.LoadFromCloud(
            data =>
            {
                // The whole save record is replaced by the downloaded JSON and then written
                // locally, so any unsaved local progress is overwritten.
                UserData.SAVE_DATA = JsonUtility.FromJson<UserData.Data>(data);
                UserData.Save();
            },
            true
        );

    }

    /// <summary>
    /// Only plays the click sound; no other action is taken.
    /// </summary>
    public void ButtonCS()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
    }

    public void ButtonLogin()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        GPGSManager.Instance.GPGSLogin();
    }

    public void ButtonLogout()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        GPGSManager.Instance.GPGSLogout();
    }

    public void ButtonRestorePurchase()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        IAPManager.Instance.restorePurchases();
    }

    #endregion

    #region Coroutine

    private IEnumerator PopupConnectRoutine()
    {
        PopupConnect popupConnect = (GameObject.Instantiate(Resources.Load("Prefabs/Popup/PopupConnect", typeof(GameObject)), GlobalData.objCanvasMainMenu.transform) as GameObject).GetComponent<PopupConnect>();

        yield return new WaitForSeconds(0.3f);

        // Polled once per frame after the initial wait; the popup stays up for as long as the
        // manager reports work in progress.
        while (GPGSManager.Instance.GetProgress())
        {
            yield return null;
        }

        popupConnect.PopupClose();

        yield break;
    }

    #endregion
    #region inline

    public static void Backkey()
    {
        bBack = true;
    }

    public void OnDestroy()
    {
        bOnPopup = false;
    }

    public static bool GetOnPopup()
    {
        return bOnPopup;
    }

    #endregion
}
