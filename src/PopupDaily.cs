/*
 * Shows the daily check-in stamps. Each time the popup is created, the saved day count rises by
 * one, that many stamps are switched on and the newest one shrinks into place. The count wraps to
 * zero after the seventh day. Static flags tell outside code whether the popup is open and let it
 * request a close, which Update carries out on the next frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PopupDaily : Popup
{
    [SerializeField]
    private GameObject[] DailyCheck;

    private static bool bBack = false;

    private static bool bOnPopup;

    #region UnityBaseFunctions

    private void Awake()
    {
        bBack           = false;
        bOnPopup        = true;


        UserData.SAVE_DATA.DailyCount++;

        for(int i = 0; i < UserData.SAVE_DATA.DailyCount; i++)
        {
            if (i < DailyCheck.Length)
            {
                DailyCheck[i].SetActive(true);
            }
        }

        // StartCoroutine runs the routine up to its first yield at once, so it reads DailyCount
        // before the reset below. A count of 7 animates the seventh stamp and is only then saved
        // as 0.
        StartCoroutine(StartDailyEffect());

        if(UserData.SAVE_DATA.DailyCount >= 7)
        {
            UserData.SAVE_DATA.DailyCount = 0;
        }

        UserData.Save();
    }

    private void Update()
    {
        if (bBack)
        {
            Close();
        }
    }

    #endregion

    #region Coroutine

    private IEnumerator StartDailyEffect()
    {
        Image img   = DailyCheck[UserData.SAVE_DATA.DailyCount - 1].GetComponent<Image>();
        // The scale falls from 12 at 10 per second, so the stamp settles in about 1.1 seconds; the
        // set after the loop snaps it to exactly 1.
        float fScale = 12.0f;
        img.rectTransform.localScale = new Vector3(fScale, fScale, fScale);
        while (fScale > 1.0f)
        {
            fScale -= Time.deltaTime * 10.0f;
            img.rectTransform.localScale = new Vector3(fScale, fScale, fScale);

            yield return null;
        }

        img.rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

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
