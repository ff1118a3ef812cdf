/*
 * Shows one ball in the shop and switches it between Buy, Select and Use buttons. Buying spends
 * gold, records ownership, saves, and selects the ball. Selecting marks the ball as in use and
 * runs the refresh action supplied by the popup, so all rows update. Without enough gold, the
 * parent popup switches to the coin tab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemBall : MonoBehaviour
{
	[SerializeField] private Text textSize;
	[SerializeField] private Image imgBall;

	[SerializeField] private GameObject objButtonUse;
	[SerializeField] private GameObject objButtonSelect;
	[SerializeField] private GameObject objButtonBuy;

	[SerializeField] private Text textPrice;

	private PopupShopCoin objParent;

	private int nID;
	private int nPrice;

	private Action RefreshAction;

	public void SetParent(PopupShopCoin _parent)
	{
		objParent = _parent;
	}

	public void SetItem(int _nID, bool _bHave, bool _bSelect, Sprite _sprBall, float _fPrice, float _fBallSize)
	{
		nID = _nID;

		objButtonUse.SetActive(false);
		objButtonSelect.SetActive(false);
		objButtonBuy.SetActive(false);
		// Owned and selected shows Use, owned only shows Select, and not owned shows Buy, so
		// exactly one button stays active.
		if (_bHave)
		{
			if (_bSelect)
			{
				objButtonUse.SetActive(true);
			}
			else
			{
				objButtonSelect.SetActive(true);
			}
		}
		else
		{
			objButtonBuy.SetActive(true);
		}

		// The price is truncated for the gold check, so 99.9 becomes 99, while the label shows the
		// original float.
		nPrice = (int)_fPrice;
		textPrice.text = _fPrice.ToString();
		imgBall.sprite = _sprBall;
		// The size is used as both width and height in UI units and is also shown as text with a
		// mm suffix.
		imgBall.GetComponent<RectTransform>().sizeDelta = new Vector2(_fBallSize, _fBallSize);
		textSize.text = _fBallSize.ToString() + " mm";
	}

	public void SetAction(Action _action)
	{
		RefreshAction = _action;
	}
	/// <summary>
	/// Applies the same button rule as SetItem without touching price, image or id.
	/// </summary>
	public void SwitchButton(bool _bHave, bool _bSelect)
	{
		objButtonUse.SetActive(false);
		objButtonSelect.SetActive(false);
		objButtonBuy.SetActive(false);
		if (_bHave)
		{
			if (_bSelect)
			{
				objButtonUse.SetActive(true);
			}
			else
			{
				objButtonSelect.SetActive(true);
			}
		}
		else
		{
			objButtonBuy.SetActive(true);
		}
	}

	public int GetID()
	{
		return nID;
	}

	public void ButtonBuy()
	{
		// Gold equal to the price is enough, leaving 0.
		if (UserData.GOLD >= nPrice)
		{
			UserData.GOLD -= nPrice;
			UserData.AddBallData(nID);
			UserData.Save();
			// Makes the new ball the one in use and refreshes all rows. ButtonSelect also plays
			// the click sound, so a successful purchase plays it a second time at the end.
			ButtonSelect();

			// The cloud copy is updated only when the player is signed in.
			if (GPGSManager.Instance.isAuthenticated == true)
			{
				GPGSManager.Instance.SaveToCloud(false);
			}
		}
		else
		{
			objParent.ButtonTapCoin();
		}

		SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
	}

	public void ButtonUse()
	{
		SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
	}

	public void ButtonSelect()
	{
		UserData.SetUseBall(nID);

		if (RefreshAction != null)
		{
			RefreshAction();
		}
		SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);

	}
}
