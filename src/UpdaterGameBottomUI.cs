/*
 * Every frame, for each of two items, shows the owned count, or the item's price from BalanceData
 * when the count is not positive, and turns on only the matching text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdaterGameBottomUI : MonoBehaviour
{
    [SerializeField]
    private Text textItemCount1 = null;
    [SerializeField]
    private Text textItemCount2 = null;
    [SerializeField]
    private Text textItemPrice1 = null;
    [SerializeField]
    private Text textItemPrice2 = null;

    // Update is called once per frame
    void Update()
    {
        // A count of zero or below switches to the price display.
        if (UserData.SAVE_DATA.ItemCount1 > 0)
        {
            textItemCount1.gameObject.SetActive(true);
            textItemPrice1.gameObject.SetActive(false);
            textItemCount1.text = "x" + UserData.SAVE_DATA.ItemCount1.ToString();
        }
        else
        {
            textItemCount1.gameObject.SetActive(false);
            textItemPrice1.gameObject.SetActive(true);
            // The price is cast to int, which drops any fraction (49.9 shows as 49); a missing
            // balance entry shows 0.
            textItemPrice1.text = ((int)BalanceData.GetValue(BalanceData.eType.ITEM1_PRICE)).ToString();
        }

        // Item 2 follows the same pattern with its own texts and ITEM2_PRICE.
        if (UserData.SAVE_DATA.ItemCount2 > 0)
        {
            textItemCount2.gameObject.SetActive(true);
            textItemPrice2.gameObject.SetActive(false);
            textItemCount2.text = "x" + UserData.SAVE_DATA.ItemCount2.ToString();
        }
        else
        {
            textItemCount2.gameObject.SetActive(false);
            textItemPrice2.gameObject.SetActive(true);
            textItemPrice2.text = ((int)BalanceData.GetValue(BalanceData.eType.ITEM2_PRICE)).ToString();
        }
    }
}
