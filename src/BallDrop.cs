/*
 * Shows a falling ball marker with a text label that drops downward while balls are in flight and
 * is then drawn back to the player's ball position and destroyed. While the stop ball count is
 * below 1 and the game is in the shoot state, it falls at ball speed but never goes below the
 * player ball's height. Otherwise it starts a single coroutine that lerps toward the player ball
 * over twice the ball return time. When that coroutine finishes it sets bEnd, and the next
 * FixedUpdate destroys the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BallDrop : MonoBehaviour
{
    [SerializeField]
    private Text textBall;

    private Image myImage;

    private bool bGoToStart;
    private float fGoToStartTimer;

    private bool bEnd;

    IEnumerator coroutineGoToStart;

    private void Awake()
    {
        myImage = GetComponent<Image>();
        // The label font size matches the ball size, truncated to an int.
        textBall.fontSize = (int)PlayerManager.Instance.GetBallSize();
        SetBallSize(PlayerManager.Instance.GetBallSize());
        SetBallSprite(PlayerManager.Instance.GetSpriteBall(BallData.GetBallSpriteNum(PlayerManager.Instance.GetCurrentBallid())));
    }

    private void FixedUpdate()
    {
        if (bEnd)
        {
            BallDropDestroy();
        }

        if (PlayerManager.Instance.GetStopBallCount() < 1 && GameManager.GetGameState() == GameManager.GameState.GameShoot)
        {
            float fVectorY = transform.position.y - GlobalData.fBallMoveSpeed * Time.deltaTime;

            if (PlayerManager.Instance.GetPlayerBallPosition().y > fVectorY)
            {
                fVectorY = PlayerManager.Instance.GetPlayerBallPosition().y;
            }

            transform.position = new Vector3(transform.position.x, fVectorY, transform.position.z);
        }
        else
        {
            if (bGoToStart == false)
            {
                // Setting bGoToStart first ensures the return coroutine is started only once.
                bGoToStart = true;
                fGoToStartTimer = Time.time;
                coroutineGoToStart = GoToStartPositionRoutine();
                StartCoroutine(coroutineGoToStart);
            }
        }
    }

    IEnumerator GoToStartPositionRoutine()
    {
        float fSpeed = 0;

        while (fSpeed < 1)
        {
            // The target is read every frame, so the marker follows the player ball if it moves
            // during the return.
            fSpeed = (Time.time - fGoToStartTimer) / (GlobalData.fBallGoToStartTime * 2);

            transform.position = Vector2.Lerp(transform.position, PlayerManager.Instance.GetPlayerBallPosition(), fSpeed);

            yield return null;
        }

        bEnd = true;

        yield break;
    }

    public void SetPosition(Vector3 _vPosition)
    {
        transform.position = _vPosition;
    }

    public void BallDropDestroy()
    {
        StopCoroutine(coroutineGoToStart);
        Destroy(gameObject);
    }

    private void SetBallSize(float _fBallSize)
    {
        GetComponent<RectTransform>().sizeDelta = new Vector3(_fBallSize, _fBallSize);
    }

    private void SetBallSprite(Sprite _spr)
    {
        myImage.sprite = _spr;
    }
}
