/*
 * Builds a three-tab shop popup (coins, balls, packages) in Awake. It creates one coin row per IAP
 * entry and one ball row per ball entry, marking each ball as owned or selected from saved ball
 * data, and it fills two fixed package slots. Opening the popup pauses the game and destroying it
 * unpauses. A static flag set by Backkey makes the next Update close the popup, and a second
 * static flag lets other code ask whether the shop is open. Ball rows call back into
 * RefreshBallShop after a selection so that every row re-syncs with saved data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupShopCoin : Popup
{
	/// <summary>
	/// Set from outside through Backkey and polled by Update each frame. Awake resets it so that a
	/// press from before the popup opened does not close it at once.
	/// </summary>
	static bool bBack = false;
	/// <summary>
	/// True from Awake until OnDestroy; read through GetOnPopup.
	/// </summary>
	static bool bOnPopup = false;

	enum TapType
	{
		Coin,
		Ball,
		Package,

		Max,
	}

	TapType CurrentTapType;

	// 기존 코드에 쓰던 것들
	[SerializeField] Image[] imgTap;
	/// <summary>
	/// Indexed by tab: 0 coin, 1 ball, 2 package. objViewContents uses the same order, and spawned
	/// rows go under entries 0 and 1.
	/// </summary>
	[SerializeField] GameObject[] objTapMenu;

	[SerializeField] GameObject[] objViewContents;

	[SerializeField] ShopItemCoin objShopItemCoin;
	[SerializeField] ShopItemBall objShopItemBall;
	[SerializeField] ShopItemPackage textPackagePrice1;
	[SerializeField] ShopItemPackage textPackagePrice2;

	[SerializeField] Sprite[] sprIcon;
	/// <summary>
	/// Indices 0 to 3 match the TAG_ICON strings shop_text00 to shop_text03 in Awake.
	/// </summary>
	[SerializeField] Sprite[] sprTag;

	List<ShopItemBall> listItemBall = new List<ShopItemBall>();

	private void Awake()
	{
		// static 변수 초기값 생성(둘 다 사용)
		bBack = false;

		// 상점이 팝업창인가?
		bOnPopup = true;

		List<IAPData.Book> books = IAPData.GetBooks();
		for (int i = 0; i < books.Count; i++)
		{
			// A player who already has no-ads (NoADS == 1) is not offered the no-ads bundle again.
			if (UserData.SAVE_DATA.NoADS == 1)
			{
				if (books[i].IAP_ITEM_TYPE == "NO_ADS | GOLD")
					continue;
			}

			ShopItemCoin newItem = Instantiate(objShopItemCoin, objViewContents[0].transform);
			Sprite tagicon = null;
			// A TAG_ICON value that matches no case leaves tagicon null, and ShopItemCoin then
			// hides its tag image.
			switch (books[i].TAG_ICON)
			{
				case "shop_text00":
					tagicon = sprTag[0];
					break;

				case "shop_text01":
					tagicon = sprTag[1];
					break;

				case "shop_text02":
					tagicon = sprTag[2];
					break;

				case "shop_text03":
					tagicon = sprTag[3];
					break;
			}

			bool bLast = false;
			// Only the last book gets bLast. If that book was skipped by the no-ads check, no row
			// gets it.
			if (i == books.Count - 1)		// 데이터 리스트의 마지막 줄인가?
			{
				bLast = true;
			}
			newItem.SetItem(books[i].IAP_ID, sprIcon[0], tagicon, books[i].IAP_ITEM_TYPE, books[i].IAP_QTY, books[i].BONUS, books[i].IAP_PRICE, bLast,
				books[i].BILLING_CODE_GOOGLE, books[i].BILLING_CODE_APPLE);
		}


		List<BallData.Book> _ballList = BallData.GetBooks();
		List<UserData.InnerBallData> _userBallData = UserData.LoadListBallData();
		for (int i = 0; i < _ballList.Count; i++)
		{
			ShopItemBall shopItem = Instantiate(objShopItemBall, objViewContents[1].transform);
			bool bHave = false;
			bool bSelect = false;
			// Checks every saved entry; bSelect is true if any entry with this id has BallUse set.
			for (int j = 0; j < _userBallData.Count; j++)
			{
				if (_userBallData[j].BallID == _ballList[i].BALL_ID)
				{
					bHave = true;
					if (_userBallData[j].BallUse == true)
						bSelect = true;
				}
			}
			shopItem.SetItem(_ballList[i].BALL_ID, bHave, bSelect, PlayerManager.Instance.GetSpriteBall(_ballList[i].IMAGE_NUM), _ballList[i].PRICE, _ballList[i].SIZE);
			// Passing RefreshBallShop lets a selection in one row update the buttons of all rows.
			shopItem.SetAction(RefreshBallShop);
			shopItem.SetParent(this);
			listItemBall.Add(shopItem);
		}

		// Requires at least two package entries, because indices 0 and 1 feed the two fixed slots.
		List<PackageData.Book> books2 = PackageData.GetBooks();
		textPackagePrice1.SetItem(books2[0].IAP_ID, books2[0].IAP_PRICE, books2[0].IAP_ITEM1_TYPE, books2[0].IAP_ITEM1_QTY, books2[0].IAP_ITEM2_TYPE, books2[0].IAP_ITEM2_QTY, books2[0].IAP_ITEM3_TYPE, books2[0].IAP_ITEM3_QTY,
					books2[0].BILLING_CODE_GOOGLE, books2[0].BILLING_CODE_APPLE);
		textPackagePrice2.SetItem(books2[1].IAP_ID, books2[1].IAP_PRICE, books2[1].IAP_ITEM1_TYPE, books2[1].IAP_ITEM1_QTY, books2[1].IAP_ITEM2_TYPE, books2[1].IAP_ITEM2_QTY, books2[1].IAP_ITEM3_TYPE, books2[1].IAP_ITEM3_QTY,
					books2[1].BILLING_CODE_GOOGLE, books2[1].BILLING_CODE_APPLE);


		// The coin tab is the view shown first.
		CurrentTapType = TapType.Coin;

		RefreshUI();
	}

	void Start()
	{
		// The game stays paused while the shop is open; OnDestroy lifts the pause.
		PauseManager.Instance.SetPauseState(true);
	}

	private void OnDestroy()
	{
		PauseManager.Instance.SetPauseState(false);

		bOnPopup = false;
	}

	void Update()
	{
		// Only Awake clears bBack, so Close is called on every frame for as long as the flag stays
		// set.
		if (bBack == true)
		{
			Close();
		}
	}

	/// <summary>
	/// Greys every tab image and hides every panel, then lights and shows only the current tab.
	/// This reset-then-set order keeps exactly one tab active.
	/// </summary>
	void RefreshUI()
	{
		// 탭버튼 텍스트컬러 초기화
		for (int i = 0; i < imgTap.Length; i++)
		{
			imgTap[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}

		// 현재 탭버튼 텍스트컬러 변경
		switch (CurrentTapType)
		{
			case TapType.Coin:
				imgTap[0].color = new Color32(255, 255, 255, 255);
				break;

			case TapType.Ball:
				imgTap[1].color = new Color32(255, 255, 255, 255);
				break;

			case TapType.Package:
				imgTap[2].color = new Color32(255, 255, 255, 255);
				break;
		}

		// 팝업창 모두 비활성
		for (int i = 0; i < objTapMenu.Length; i++)
		{
			objTapMenu[i].SetActive(false);
		}

		// 팝업창 하나만 활성
		switch (CurrentTapType)
		{
			case TapType.Coin:
				{
					objTapMenu[0].SetActive(true);
				}
				break;

			case TapType.Ball:
				{
					objTapMenu[1].SetActive(true);
				}
				break;

			case TapType.Package:
				{
					objTapMenu[2].SetActive(true);
				}
				break;
		}
	}

	public void RefreshBallShop()
	{
		// Reloads saved ball data and applies the same owned/selected rule as Awake by matching
		// each row's id, then changes only the buttons.
		List<UserData.InnerBallData> _useBallData = UserData.LoadListBallData();
		for (int i = 0; i < listItemBall.Count; i++)
		{
			bool bHave = false;
			bool bSelect = false;
			for (int j = 0; j < _useBallData.Count; j++)
			{
				if (_useBallData[j].BallID == listItemBall[i].GetID())
				{
					bHave = true;
					if (_useBallData[j].BallUse == true)
						bSelect = true;
				}
			}
			listItemBall[i].SwitchButton(bHave, bSelect);
		}
	}

	/// <summary>
	/// Static so back-key handling can request a close without a reference; the popup closes on its
	/// next Update.
	/// </summary>
	public static void Backkey()
	{
		bBack = true;
	}

	public static bool GetOnPopup() { return bOnPopup; }

	// 버튼 관련
	public void ButtonTapCoin()
	{
		// Each tab button sets the tab, redraws the tabs, then plays the click sound.
		CurrentTapType = TapType.Coin;
		RefreshUI();
		SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
	}

	public void ButtonTapBall()
	{
		CurrentTapType = TapType.Ball;
		RefreshUI();
		SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
	}

	public void ButtonTapPackage()
	{
		CurrentTapType = TapType.Package;
		RefreshUI();
		SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
	}
}
