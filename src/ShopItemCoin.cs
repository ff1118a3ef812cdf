/*
 * Displays one coin bundle row and starts its store purchase. SetItem stores the IAP type and coin
 * count and shows the tag, bonus, no-ads and last-line markers. ButtonBuy registers a success
 * action with IAPManager and then starts the purchase with the billing code for the platform. That
 * action grants the coins, sets no-ads for the no-ads bundle, saves, and saves to the cloud when
 * the player is signed in.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopItemCoin : MonoBehaviour
{
	[SerializeField] private GameObject objLastLine;

	[SerializeField] private Image objTag;
	[SerializeField] private Image objIcon;
	[SerializeField] private Text textCount;
	[SerializeField] private Text textBonus;
	[SerializeField] private Text textNoADS;
	[SerializeField] private Text textPrice;

	[SerializeField] private Button buttonBuy;

	int IAPID;
	int nCount;
	string szCodeAndroid;
	string szCodeiOS;
	string szIAPType;

	public void SetItem(int _IAPID, Sprite _sprIcon, Sprite _sprTag, string _szIAPType, int _nCount, int _nBonus, float _fPrice, bool _bLast, string _codeAndroid, string _codeiOS)
	{
		objIcon.sprite = _sprIcon;
		IAPID = _IAPID;
		nCount = _nCount;
		szIAPType = _szIAPType;

		textCount.text = _nCount.ToString();
		textPrice.text = _fPrice.ToString();

		// A null tag sprite hides the tag image and keeps the prefab's sprite.
		if (ExFunction.IsNull(_sprTag) == true)
		{
			objTag.gameObject.SetActive(false);
		}
		else
		{
			objTag.sprite = _sprTag;
		}

		if (_nBonus == 0)
			textBonus.gameObject.SetActive(false);
		else
			textBonus.text = "+BONUS(" + _nBonus + ")";

		// For the no-ads bundle, the no-ads label replaces the bonus label even when a bonus is
		// set.
		if (szIAPType == "NO_ADS | GOLD")
		{
			textBonus.gameObject.SetActive(false);
			textNoADS.gameObject.SetActive(true);
		}
		else
		{
			textBonus.gameObject.SetActive(_nBonus != 0);
			textNoADS.gameObject.SetActive(false);
		}

		if (_bLast == true)
		{
			objLastLine.SetActive(true);
		}
		else
		{
			objLastLine.SetActive(false);
		}

		szCodeAndroid = _codeAndroid;
		szCodeiOS = _codeiOS;
	}

	public void ButtonBuy()
	{
		// Registered before Purchase so that IAPManager holds this row's grant when the purchase
		// succeeds.
		IAPManager.Instance.SetPurchaseSuccessAction(() =>
		{
			if (szIAPType == "NO_ADS | GOLD")
			{
				UserData.SAVE_DATA.NoADS = 1;
			}
			// Adds the stored count, so a row with count 1000 adds 1000 gold.
			UserData.GOLD += nCount;
			UserData.Save();

			if (GPGSManager.Instance.isAuthenticated == true)
			{
				GPGSManager.Instance.SaveToCloud(false);
			}
		});

		// On any other platform no purchase starts, but the success action stays registered and
		// the click sound still plays.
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
}
