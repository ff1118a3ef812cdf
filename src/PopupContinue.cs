/*
 * Charges the retry gold cost when the player continues. If the balance covers it, the gold is
 * deducted and saved, the callback given to SetContinueAction runs once and the popup closes.
 * Otherwise a coin shop popup opens on the game canvas and this one stays up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupContinue : Popup
{
    private System.Action systemActionContinue = null;

    [SerializeField]
    private Text textContinuePirce;

    public void SetContinueAction(System.Action _action)
    {
        systemActionContinue = _action;
        textContinuePirce.text = "x" + BalanceData.GetValue(BalanceData.eType.RETRY_GOLD);
    }


    public void ButtonContinue()
    {
        if (UserData.GOLD >= BalanceData.GetValue(BalanceData.eType.RETRY_GOLD))
        {
            UserData.GOLD -= (int)BalanceData.GetValue(BalanceData.eType.RETRY_GOLD);
            UserData.Save();

            if (systemActionContinue != null)
            {
                systemActionContinue();
            }

            // Cleared after the call so a second tap can't run the continue callback again.
            systemActionContinue = null;
            Close();
        }
        else
        {
            GameObject.Instantiate(Resources.Load("Prefabs/Popup/PopupShopCoin", typeof(GameObject)), GlobalData.objCanvasGame.transform);
        }
    }

}
