/*
 * End-of-run screen that shows the score and moves a two-stage reward gauge. Awake does the
 * bookkeeping in one go: it pays any stage crossed by adding this score to the stored reward
 * score, saves the new total, and wraps it and rerolls both reward types once stage 2 is reached.
 * Update then animates the gauge from the old total towards the new one and lights each reward
 * effect as the bar passes its mark. The retry callback set by SetRetryAction runs once on
 * ButtonRetry before the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupResult : Popup
{
    private System.Action systemActionRetry = null;

    [SerializeField]
    private Text textResultScore;

    [SerializeField]
    private Image imgReward1;
    [SerializeField]
    private Image imgReward2;

    [SerializeField]
    private GameObject effReward1;
    [SerializeField]
    private GameObject effReward2;

    [SerializeField]
    private Image effRewardImage1;
    [SerializeField]
    private Image effRewardImage2;

    [SerializeField]
    private Image imgRewardGage;

    /// <summary>
    /// Stored reward score before this run; kept unchanged so that Update can test which stages
    /// were crossed.
    /// </summary>
    private int nCurrentRewardScore;

    /// <summary>
    /// Target total after this run; Awake caps it at stage 2, so the gauge target never goes past
    /// full.
    /// </summary>
    private int nNextRewardScore;

    private float fRewardScore1;
    private float fRewardScore2;


    /// <summary>
    /// The gauge's x range in local units; stage 2 sits at the right end and stage 1 is placed
    /// proportionally between the two ends.
    /// </summary>
    private float fCoinMinPosition = -200.0f;
    private float fCoinMaxPosition = 200.0f;

    [SerializeField]
    private Sprite sprRewardCoin;
    [SerializeField]
    private Sprite sprRewardItem1;
    [SerializeField]
    private Sprite sprRewardItem2;

    private void Awake()
    {
        effReward1.SetActive(false);
        effReward2.SetActive(false);

        imgReward1.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        imgReward2.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

        this.textResultScore.text = ScoreManager.Instance.GetCurrentScore().ToString();
        ScoreManager.Instance.CheckHighScore();

        fRewardScore1 = BalanceData.GetValue(BalanceData.eType.REWARD1_SCORE);
        fRewardScore2 = BalanceData.GetValue(BalanceData.eType.REWARD2_SCORE);
        nCurrentRewardScore     = UserData.SAVE_DATA.RewardScore;
        nNextRewardScore        = nCurrentRewardScore + ScoreManager.Instance.GetCurrentScore();

        if (nCurrentRewardScore >= fRewardScore1)
        {
            imgReward1.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        // Stage 1 pays only when this run crosses it, so a player already past it isn't paid
        // again.
        if (nCurrentRewardScore < fRewardScore1 && nNextRewardScore >= fRewardScore1)
        {
            if(UserData.SAVE_DATA.RewardType1 == 0)
            {
                UserData.GOLD += (int)BalanceData.GetValue(BalanceData.eType.REWARD1_GOLD);
            }
            else
            {
                UserData.SAVE_DATA.ItemCount1 += (int)BalanceData.GetValue(BalanceData.eType.REWARD1_ITEM1);
            }
        }


        // The stored score is always left below stage 2 at the end of this method, so reaching
        // stage 2 here means it was crossed in this run.
        if (nNextRewardScore >= fRewardScore2)
        {

            if (UserData.SAVE_DATA.RewardType2 == 0)
            {
                UserData.GOLD += (int)BalanceData.GetValue(BalanceData.eType.REWARD2_GOLD);
            }
            else
            {
                UserData.SAVE_DATA.ItemCount2 += (int)BalanceData.GetValue(BalanceData.eType.REWARD2_ITEM2);
            }

            nNextRewardScore = (int)fRewardScore2;
        }

        // Dividing by a float keeps the fraction from truncating; with stage 2 at 200, a stored 50
        // starts the bar a quarter full.
        imgRewardGage.fillAmount = (nCurrentRewardScore / fRewardScore2);

        // With stage 1 at 50 and stage 2 at 200: -200 + 0.25 × 400 = -100, a quarter of the way
        // along the bar.
        float value = fCoinMinPosition + (fRewardScore1 / fRewardScore2) * (Mathf.Abs(fCoinMinPosition) + Mathf.Abs(fCoinMaxPosition));

        imgReward1.transform.localPosition = new Vector3(value, imgReward1.transform.localPosition.y, imgReward1.transform.localPosition.z);
        effReward1.transform.localPosition = new Vector3(value, imgReward1.transform.localPosition.y, imgReward1.transform.localPosition.z);

        imgReward2.transform.localPosition = new Vector3(fCoinMaxPosition, imgReward2.transform.localPosition.y, imgReward2.transform.localPosition.z);
        effReward2.transform.localPosition = new Vector3(fCoinMaxPosition, imgReward2.transform.localPosition.y, imgReward2.transform.localPosition.z);

        // Sprites are chosen from the current reward types before the reroll below, so they show
        // the rewards of the cycle just played.
        if (UserData.SAVE_DATA.RewardType1 == 0)
        {
            imgReward1.sprite = sprRewardCoin;
        }
        else
        {
            imgReward1.sprite = sprRewardItem1;
        }

        if (UserData.SAVE_DATA.RewardType2 == 0)
        {
            imgReward2.sprite = sprRewardCoin;
        }
        else
        {
            imgReward2.sprite = sprRewardItem2;
        }

        effRewardImage1.sprite = imgReward1.sprite;
        effRewardImage2.sprite = imgReward2.sprite;


        // The saved total is updated separately from the two snapshots above, which still drive
        // the animation.
        UserData.SAVE_DATA.RewardScore = UserData.SAVE_DATA.RewardScore + ScoreManager.Instance.GetCurrentScore();

        if (UserData.SAVE_DATA.RewardScore >= fRewardScore2)
        {
            // Overflow carries into the next cycle, kept below stage 1 so that stage still pays:
            // 230 with stage 2 at 200 leaves 30, 260 leaves 49.
            UserData.SAVE_DATA.RewardScore = (int)Mathf.Min(UserData.SAVE_DATA.RewardScore - fRewardScore2, fRewardScore1 - 1);

            // Range with int arguments excludes the upper bound, so each type becomes 0 (gold) or
            // 1 (item) for the next cycle.
            UserData.SAVE_DATA.RewardType1 = UnityEngine.Random.Range(0, 2);
            UserData.SAVE_DATA.RewardType2 = UnityEngine.Random.Range(0, 2);

        }


        UserData.Save();

    }

    private void Update()
    {
        // The bar fills at 0.2 per second, so an empty-to-full sweep takes five seconds, and it is
        // clamped so it never overshoots the target.
        if (imgRewardGage.fillAmount < nNextRewardScore / fRewardScore2)
        {
            imgRewardGage.fillAmount += Time.deltaTime * 0.2f;

            if(imgRewardGage.fillAmount >= nNextRewardScore / fRewardScore2)
            {
                imgRewardGage.fillAmount = nNextRewardScore / fRewardScore2;
            }
        }


        // The effect appears once the bar passes stage 1's fraction, such as 0.25 for 50 out of
        // 200, but only if this run crossed stage 1.
        if (nCurrentRewardScore < fRewardScore1 && nNextRewardScore >= fRewardScore1 && imgRewardGage.fillAmount >= fRewardScore1/fRewardScore2)
        {
            effReward1.SetActive(true);
        }

        if (nCurrentRewardScore < fRewardScore2 && nNextRewardScore >= fRewardScore2 && imgRewardGage.fillAmount >= 1.0f)
        {
            effReward2.SetActive(true);
        }

    }


    public void SetRetryAction(System.Action _action)
    {
        systemActionRetry = _action;
    }

    public void ButtonRetry()
    {
        if (systemActionRetry != null)
        {
            systemActionRetry();
        }
        // Cleared after the call so the retry callback can't run twice.
        systemActionRetry = null;
        Close();

    }

}
