/// <summary>
/// Holds one pause flag, which PlayerManager's Update and shot timing read.
/// </summary>
public class PauseManager : Singleton<PauseManager>
{
    private bool bPause = false;

    public bool GetPauseState()
    {
        return bPause;
    }

    public void SetPauseState(bool _bPause)
    {
        bPause = _bPause;
    }
}
