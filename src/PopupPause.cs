/*
 * Shows the pause popup and swaps the top banner ad for the middle one while it exists, unless
 * NoADS is set. Each frame, Update dims the guide button that is not the current guide mode and
 * shows the sound button that matches the stored setting. The buttons go to the main menu, restart
 * the game or open the coin shop on its ball tab. Static flags let other code ask whether the
 * popup is open and request a close through Backkey.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPause : Popup
{
	[SerializeField] GameObject buttonGuide1;
	[SerializeField] GameObject buttonGuide2;
	[SerializeField] GameObject buttonSoundOn;
	[SerializeField] GameObject buttonSoundOff;

	/// <summary>
	/// Static so Backkey can set it without an instance; Start clears it so that an earlier back
	/// press does not close a new popup at once.
	/// </summary>
	static bool bBack = false;
	static bool bOnPopup;

	void Start()
	{
		// 일반버전
		if (UserData.SAVE_DATA.NoADS == 0)
		{
			AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.TOP).HideAD();
			AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.MIDDLE).ShowAD();
		}

		bBack = false;
		bOnPopup = true;
	}

	void Update()
	{
		if (GuideManager.Instance.GetGuideMode())
		{
			buttonGuide1.GetComponent<Image>().color = new Color(1, 1, 1, 1);
			buttonGuide2.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
		}
		else
		{
			buttonGuide1.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
			buttonGuide2.GetComponent<Image>().color = new Color(1, 1, 1, 1);
		}

		// A value of 0 means sound is on, so the On button is shown; ButtonSoundOn writes 1, and
		// the next Update swaps in the Off button.
		if (PlayerPrefs.GetInt("OptionSoundOff") == 0)
		{
			buttonSoundOn.SetActive(true);
			buttonSoundOff.SetActive(false);
		}
		else
		{
			buttonSoundOn.SetActive(false);
			buttonSoundOff.SetActive(true);
		}

		// Close destroys the object, so OnDestroy then restores the banners and clears bOnPopup.
		if (bBack)
		{
			Close();
		}
	}

	void OnDestroy()
	{
		// 일반버전
		if (UserData.SAVE_DATA.NoADS == 0)
		{
			AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.TOP).ShowAD();
			AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.MIDDLE).HideAD();
		}

		bOnPopup = false;
	}

	public static bool GetOnPopup()
	{
		return bOnPopup;
	}


	public void ButtonSetGuide1()
	{
		UserData.SAVE_DATA.GuideMode = 0;
		UserData.Save();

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

	public void GoMainMenuButton()
	{
		ExFunction.DeleteChild(BlockManager.Instance.GetBlockGroup());
		ExFunction.DeleteChild(PlayerManager.Instance.GetBallGroup());

		PopupClose();
		GameManager.ChangeState(GameManager.GameState.MainMenu);
	}

	public void ButtonRestart()
	{
		PopupClose();

		ExFunction.DeleteChild(BlockManager.Instance.GetBlockGroup());
		ExFunction.DeleteChild(PlayerManager.Instance.GetBallGroup());

		GameManager.ChangeState(GameManager.GameState.GameInit);
	}

	public void ButtonBallChange()
	{
		PopupClose();

		// The shop is spawned under the game canvas and opened on its ball tab.
		PopupShopCoin shopPopup = Instantiate(Resources.Load("Prefabs/Popup/PopupShopCoin", typeof(GameObject)) as GameObject, GlobalData.objCanvasGame.transform).GetComponent<PopupShopCoin>();
		shopPopup.ButtonTapBall();
	}

	public void ButtonSoundOn()
	{
		PlayerPrefs.SetInt("OptionSoundOff", 1);
	}

	public void ButtonSoundOff()
	{
		PlayerPrefs.SetInt("OptionSoundOff", 0);

		SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
	}

	protected override void Close()
	{
		SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
		// Unpauses the game before the popup is destroyed.
		PauseManager.Instance.SetPauseState(false);
		Destroy(gameObject);
	}

	public static void Backkey()
	{
		bBack = true;
	}
}
