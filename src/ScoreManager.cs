using UnityEngine;

/// <summary>
/// Score of the current run: one point for each turn cleared.
/// </summary>
public class ScoreManager : Singleton<ScoreManager>
{
    private int nCurrentScore;

    public void ResetScore()
    {
        nCurrentScore = 0;
    }

    public void AddScore()
    {
        nCurrentScore++;
    }

    public int GetCurrentScore()
    {
        return nCurrentScore;
    }

    /// <summary>
    /// Saves only when the run beats the stored high score.
    /// </summary>
    public void CheckHighScore()
    {
        if (nCurrentScore > UserData.HIGHSCORE)
        {
            UserData.HIGHSCORE = nCurrentScore;
            UserData.Save();
        }
    }
}
