using System.Collections;
using UnityEngine;

/// <summary>
/// The player's balls: the count, the launch point on the bottom line, aiming with the bottom
/// slider, the shot and the balls' return.
/// </summary>
public class PlayerManager : Singleton<PlayerManager>
{
    /// <summary>
    /// Slider value 0 aims at fMaxAngle (left), 1 at fMinAngle (right), in degrees from the x axis.
    /// </summary>
    private const float fMinAngle = 10f;
    private const float fMaxAngle = 170f;
    private const float fShootInterval = 0.08f;

    private GameObject objBall;
    private GameObject objBallGroup;
    private BottomSliderBar sliderBar;

    private int nBallCount = 1;
    /// <summary>
    /// Balls won this turn; they join the count when the turn ends.
    /// </summary>
    private int nAddBall;
    private int nStopBallCount;
    /// <summary>
    /// Launch point in the ball group, on the bottom line.
    /// </summary>
    private Vector3 vBallPosition;
    private float fAngle = 90f;
    private bool bLastTouch;

    #region UnityBaseFunctions

    protected override void OnInit()
    {
        objBall = Resources.Load("Prefabs/Game/Ball", typeof(GameObject)) as GameObject;
    }

    private void Update()
    {
        if (PauseManager.Instance.GetPauseState())
        {
            return;
        }

        if (GameManager.GetGameState() != GameManager.GameState.GameReady)
        {
            bLastTouch = false;
            return;
        }

        if (sliderBar == null)
        {
            sliderBar = FindObjectOfType<BottomSliderBar>();
            if (sliderBar == null)
            {
                return;
            }
        }

        bool _bTouch = sliderBar.GetTouchSlider();
        if (_bTouch)
        {
            fAngle = Mathf.Lerp(fMaxAngle, fMinAngle, Mathf.Clamp01(sliderBar.GetSliderValue()));
            GuideManager.Instance.ShowGuide(GetPlayerBallPosition(), ExFunction.DegreeToVector2(fAngle));
        }
        else if (bLastTouch)
        {
            // Letting go of the slider shoots.
            GuideManager.Instance.HideGuide();
            GameManager.ChangeState(GameManager.GameState.GameShoot);
            nStopBallCount = 0;
            StartCoroutine(ShootRoutine(vBallPosition, ExFunction.DegreeToVector2(fAngle)));
        }

        bLastTouch = _bTouch;
    }

    #endregion

    /// <summary>
    /// One ball in the middle of the bottom line, as at the start of a run.
    /// </summary>
    public void ResetPlayer()
    {
        StopAllCoroutines();
        BoundManager.Instance.SetBound();
        GuideManager.Instance.HideGuide();

        nBallCount = 1;
        nAddBall = 0;
        nStopBallCount = 0;
        bLastTouch = false;
        vBallPosition = new Vector3(0f, BoundManager.fFieldBottom + GetBallSize() * 0.5f, 0f);

        ExFunction.DeleteChild(GetBallGroup());
        Ball _ball = GetBall(0);
        _ball.SetBall(vBallPosition, Vector3.one, ActionHitBottom);
        _ball.SetEndBall(true);
    }

    public void AddBall()
    {
        nAddBall++;
    }

    #region Coroutine

    /// <summary>
    /// The balls leave from the shot's start point one every fShootInterval; paused time does not
    /// count.
    /// </summary>
    private IEnumerator ShootRoutine(Vector3 _vStart, Vector3 _vDirection)
    {
        for (int i = 0; i < nBallCount; i++)
        {
            // A run left for the menu or restarted stops the shot.
            if (GameManager.GetGameState() != GameManager.GameState.GameShoot)
            {
                yield break;
            }

            Ball _ball = GetBall(i);
            _ball.SetBall(_vStart, Vector3.one, ActionHitBottom);
            _ball.SetDirection(_vDirection);
            _ball.SetGoToStartBall(true);
            _ball.SetEndBall(false);
            _ball.ResetLastHitItem(false);
            _ball.SetRenderBall(true);

            float _fWait = 0f;
            while (i < nBallCount - 1 && _fWait < fShootInterval)
            {
                yield return null;

                if (!PauseManager.Instance.GetPauseState())
                {
                    _fWait += Time.deltaTime;
                }
            }
        }
    }

    #endregion

    #region PrivateFunctions

    /// <summary>
    /// The first ball back sets the next launch point; every ball glides to it, and only ball 0
    /// stays shown there. The last ball back ends the turn.
    /// </summary>
    private void ActionHitBottom(Ball _ball)
    {
        if (nStopBallCount == 0)
        {
            float _fRadius = GetBallSize() * 0.5f;
            float _fX = Mathf.Clamp(_ball.GetLocalPosition().x, BoundManager.fFieldLeft + _fRadius, BoundManager.fFieldRight - _fRadius);
            vBallPosition = new Vector3(_fX, BoundManager.fFieldBottom + _fRadius, 0f);
        }

        nStopBallCount++;

        _ball.SetGoToStartBallPosition(vBallPosition);
        _ball.SetGoToStartBall(false);
        _ball.SetEndBall(true);
        _ball.SetRenderBall(_ball == GetBall(0));

        if (nStopBallCount >= nBallCount)
        {
            nBallCount += nAddBall;
            nAddBall = 0;
            GameManager.ChangeState(GameManager.GameState.GameTurnEnd);
        }
    }

    /// <summary>
    /// Ball n of the group, made from the prefab when the group has fewer.
    /// </summary>
    private Ball GetBall(int _nIndex)
    {
        Transform _group = GetBallGroup().transform;
        if (_nIndex < _group.childCount)
        {
            return _group.GetChild(_nIndex).GetComponent<Ball>();
        }

        return Instantiate(objBall, _group).GetComponent<Ball>();
    }

    #endregion

    #region inline

    public GameObject GetBallGroup()
    {
        if (objBallGroup == null)
        {
            objBallGroup = new GameObject("BallGroup");
            objBallGroup.transform.SetParent(GlobalData.objCanvasGame.transform, false);
        }
        return objBallGroup;
    }

    /// <summary>
    /// World position of the launch point.
    /// </summary>
    public Vector3 GetPlayerBallPosition()
    {
        return GetBallGroup().transform.position + vBallPosition;
    }

    public int GetCurrentBallid()
    {
        return UserData.GetUseBallid();
    }

    public float GetBallSize()
    {
        return BallData.GetBallSize(GetCurrentBallid());
    }

    public Sprite GetSpriteBall(int _nImageNum)
    {
        return Resources.Load<Sprite>("Images/Ball/ball_" + _nImageNum);
    }

    public float GetBallRadiusCanvasScale()
    {
        return GetBallSize() * 0.5f * GlobalData.fCanvasScale;
    }

    public float GetBallAccel()
    {
        return 1f;
    }

    public int GetBallDamage()
    {
        return 1;
    }

    public int GetStopBallCount()
    {
        return nStopBallCount;
    }

    #endregion
}
