/*
 * Displays a package's price and buys it. SetItem stores three item type/count pairs and the
 * billing codes. ButtonBuy registers a success action that adds each pair to the player's data and
 * saves once, then starts the purchase with the Android or iOS code.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemPackage : MonoBehaviour
{
	[SerializeField] private Text textPrice;

	int IAPID;
	string szCodeAndroid;
	string szCodeiOS;

	string szItemType1;
	int nItemCount1;

	string szItemType2;
	int nItemCount2;

	string szItemType3;
	int nItemCount3;

	public void SetItem(int _IAPID, float _fPrice,
		string _szItemType1, int _nItemCount1,
		string _szItemType2, int _nItemCount2,
		string _szItemType3, int _nItemCount3,
		string _codeAndroid, string _codeiOS)
	{
		textPrice.text = _fPrice.ToString();

		szItemType1 = _szItemType1;
		szItemType2 = _szItemType2;
		szItemType3 = _szItemType3;
		
		nItemCount1 = _nItemCount1;
		nItemCount2 = _nItemCount2;
		nItemCount3 = _nItemCount3;
		
		IAPID = _IAPID;
		szCodeAndroid = _codeAndroid;
		szCodeiOS = _codeiOS;
	}

	public void ButtonBuy()
	{
		IAPManager.Instance.SetPurchaseSuccessAction(() =>
		{
			AddItem(szItemType1, nItemCount1);
			AddItem(szItemType2, nItemCount2);
			AddItem(szItemType3, nItemCount3);

			// One save after all three grants keeps the package's grants together.
			UserData.Save();
		});

		if (Application.platform == RuntimePlatform.Android)
		{
			IAPManager.Instance.Purchase(szCodeAndroid);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IAPManager.Instance.Purchase(szCodeiOS);
		}
		SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
	}

	/// <summary>
	/// Maps GOLD, ITEM1 and ITEM2 to their counters, so ("GOLD", 500) adds 500 gold. Any other type
	/// string adds nothing.
	/// </summary>
	void AddItem(string _szItem, int _nCount)
	{
		if (_szItem == "GOLD")
		{
			UserData.GOLD += _nCount;
		}
		else if (_szItem == "ITEM1")
		{
			UserData.SAVE_DATA.ItemCount1 += _nCount;
		}
		else if (_szItem == "ITEM2")
		{
			UserData.SAVE_DATA.ItemCount2 += _nCount;
		}
	}
}
