/*
 * Moves a UI ball in straight steps each physics tick, using two 2D raycasts (items and blocks) to
 * find what it reaches within the step, then damaging what it hits, reflecting off bounds and
 * blocks, or stopping at the bottom bound and invoking the callback given to SetBall. A reflection
 * bends the new direction according to the ball's shape number and then spends the rest of the
 * step recursively. Apart from normal flight, the ball can glide back to a stored start position,
 * or sit idle as an end ball; in either state a ball marked not to render deactivates its
 * GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour
{
    private Image myImage;

    /// <summary>
    /// Callback given to SetBall; invoked with this ball when it reaches the bottom bound.
    /// </summary>
    private Action<Ball> actionHitBottom;
    private Vector3 vDirection = Vector3.zero;
    private bool bRenderBall = true;
    /// <summary>
    /// False while the ball is gliding back to vStartBallPos; FixedUpdate skips normal flight until
    /// the glide ends.
    /// </summary>
    private bool bGoToStart = true;
    private Vector3 vStartBallPos = Vector3.zero;
    private bool bEndBall;
    /// <summary>
    /// Time the glide started, set by SetGoToStartBallPosition, so that call should come before
    /// SetGoToStartBall(false).
    /// </summary>
    private float fGoToStartTimer;

    /// <summary>
    /// Set after an arrow item is hit so it is damaged only once until the next reflection clears
    /// it.
    /// </summary>
    private bool bLastHitItem;
    private int nShapeNum;

    private void Awake()
    {
        myImage = GetComponent<Image>();

        SetBallSize(PlayerManager.Instance.GetBallSize());
        SetBallSprite(PlayerManager.Instance.GetSpriteBall(BallData.GetBallSpriteNum(PlayerManager.Instance.GetCurrentBallid())));
        SetBallShape(BallData.GetBallShapeNum(PlayerManager.Instance.GetCurrentBallid()));
    }

    private void FixedUpdate()
    {
        if (PauseManager.Instance.GetPauseState())
        {
            return;
        }

        if (bGoToStart == false)
        {
            // The lerp fraction grows with time and is applied to the current position each tick,
            // so the ball closes in faster than linearly; past a fraction of 1 it snaps to the
            // start.
            float _fSpeed = (Time.time - fGoToStartTimer) / GlobalData.fBallGoToStartTime;
            if (_fSpeed > 1)
            {
                transform.localPosition = vStartBallPos;
                bGoToStart = true;

                if (!bRenderBall)
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                transform.localPosition = Vector2.Lerp(transform.localPosition, vStartBallPos, _fSpeed);
            }

            return;
        }

        if (bEndBall)
        {
            if (!bRenderBall)
            {
                gameObject.SetActive(false);
            }

            return;
        }

        if (GameManager.GetGameState() != GameManager.GameState.GameShoot)
        {
            return;
        }

        // Distance per tick scales with speed, canvas scale and the player's acceleration factor.
        float fMoveDistance = GlobalData.fBallMoveSpeed * Time.deltaTime * GlobalData.fCanvasScale * PlayerManager.Instance.GetBallAccel();

        BallMoveAndHit(fMoveDistance);
    }

    private void BallMoveAndHit(float _fMoveDistance)
    {
        // Steps shorter than the ball radius are skipped, which also ends the recursion once a
        // reflection leaves only a small remainder.
        if (_fMoveDistance < PlayerManager.Instance.GetBallRadiusCanvasScale())
        {
            return;
        }

        bool bReflect = false;
        bool bMove = true;
        bool bItemHit = false;
        float fDistanceRemain = 0;

        Vector3 vPosition = new Vector3();
        if (BoundManager.Instance.CheckInnerBound(transform.localPosition, ref vPosition))
        {
            transform.localPosition = vPosition;
        }

        RaycastHit2D hitItem = Physics2D.Raycast(transform.position, vDirection, _fMoveDistance, GlobalData.LayerMaskItem);
        RaycastHit2D hitBlock = Physics2D.Raycast(transform.position, vDirection, _fMoveDistance, GlobalData.LayerMaskBlock);

        // An item counts only when no block is hit or the item is closer, so items behind a wall
        // are ignored.
        if (hitItem)
        {
            if (hitBlock)
            {
                if (hitItem.distance < hitBlock.distance)
                {
                    bItemHit = true;
                }
            }
            else
            {
                bItemHit = true;
            }
        }

        if (bItemHit)
        {
            if (hitItem.collider.CompareTag(GlobalData.TAG_ITEMBALLPLUS))
            {
                hitItem.collider.GetComponent<BlockObject>().HitBall(PlayerManager.Instance.GetBallDamage());
            }

            if (hitItem.collider.CompareTag(GlobalData.TAG_ITEMARROW))
            {
                if (!bLastHitItem)
                {
                    hitItem.collider.GetComponent<BlockObject>().HitBall(PlayerManager.Instance.GetBallDamage());
                    bLastHitItem = true;
                }
            }
        }

        if (hitBlock)
        {
            if (hitBlock.collider.CompareTag(GlobalData.TAG_BOUNDBOTTOM))
            {
                // Stop just short of the contact point by fBallOffset so the next raycast does not
                // start inside the collider.
                transform.localPosition += vDirection * (hitBlock.distance - GlobalData.fBallOffset);

                if (actionHitBottom != null)
                {
                    actionHitBottom(this);
                }

                transform.rotation = Quaternion.Euler(0, 0, 0);
                bMove = false;
            }
            else if (hitBlock.collider.CompareTag(GlobalData.TAG_BOUND))
            {
                transform.localPosition += vDirection * (hitBlock.distance - GlobalData.fBallOffset);
                // Remaining distance after contact is carried into the recursive call below.
                fDistanceRemain = _fMoveDistance - hitBlock.distance;
                vDirection = Vector3.Reflect(vDirection, hitBlock.normal);

                vDirection = ReflectShape(nShapeNum, vDirection);

                bReflect = true;
                bMove = false;
            }
            else if (hitBlock.collider.CompareTag(GlobalData.TAG_BLOCK))
            {
                transform.localPosition += vDirection * (hitBlock.distance - GlobalData.fBallOffset);
                hitBlock.collider.GetComponent<BlockObject>().HitBall(PlayerManager.Instance.GetBallDamage());
                fDistanceRemain = _fMoveDistance - hitBlock.distance;
                vDirection = Vector3.Reflect(vDirection, hitBlock.normal);

                vDirection = ReflectShape(nShapeNum, vDirection);

                bReflect = true;
                bMove = false;
            }
        }

        if (bMove)
        {
            transform.localPosition += vDirection * _fMoveDistance;

            if (GameManager.GetGameState() == GameManager.GameState.GameShoot)
            {
                // Spin is proportional to the squared step length, for looks only.
                transform.Rotate(new Vector3(0, 0, (vDirection * _fMoveDistance).sqrMagnitude)*0.07f);
            }
        }

        if (bReflect)
        {
            // The flag is cleared only after the remainder of the step has been spent in the
            // recursive call.
            BallMoveAndHit(fDistanceRemain);
            bLastHitItem = false;
        }
    }

    /// <summary>
    /// Shapes 3, 4 and 5 replace the reflected angle with one inside a window of plus or minus 30,
    /// 25 or 15 degrees around it; any other shape returns the direction unchanged. Example with
    /// shape 3 and an input of 45 degrees: (55 % 20 + 10) * 10 = 250, so 295, then stepping down by
    /// 60 gives 235, 175, 115, 55, which lies in 15..75.
    /// </summary>
    public static Vector3 ReflectShape(int _nShapeNum, Vector3 _vDir)
    {
        if (_nShapeNum == 0)
        {
            return _vDir;
        }

        float fAngle = 30;

        if (_nShapeNum == 3)
        {
            fAngle = 30;
        }
        else if (_nShapeNum == 4)
        {
            fAngle = 25;
        }
        else if (_nShapeNum == 5)
        {
            fAngle = 15;
        }
        else
        {
            return _vDir;
        }

        float fInputDegree = ExFunction.Vector2ToDegree(_vDir);
        float fInputMinDegree = fInputDegree - fAngle;
        float fInputMaxDegree = fInputDegree + fAngle;

        float fMinusDegree = (fInputDegree + 10) % 20 + 10;
        fMinusDegree *= 10;
        float fConvertedDegree = fMinusDegree + fInputDegree;
        while (fConvertedDegree < fInputMinDegree)
        {
            fConvertedDegree += fAngle * 2;
        }

        while (fConvertedDegree > fInputMaxDegree)
        {
            fConvertedDegree -= fAngle * 2;
        }

        return (ExFunction.DegreeToVector2(fConvertedDegree)).normalized;
    }

    public void SetBall(Vector3 _vPosition, Vector3 _vSize, Action<Ball> _actionHitBottom)
    {
        transform.localPosition = _vPosition;
        transform.localScale = _vSize;
        actionHitBottom = _actionHitBottom;
    }

    public void SetDirection(Vector3 _vDirection)
    {
        vDirection = _vDirection;
        // z is zeroed so movement and raycasts stay in the 2D plane.
        vDirection.z = 0;
    }

    public void SetEndBall(bool _bEndBall)
    {
        bEndBall = _bEndBall;
    }

    public bool GetEndBall()
    {
        return bEndBall;
    }

    public void SetLocalPosition(Vector3 _vPosition)
    {
        transform.localPosition = _vPosition;
    }

    public Vector3 GetLocalPosition()
    {
        return transform.localPosition;
    }

    public void SetRenderBall(bool _bRenderBall)
    {
        bRenderBall = _bRenderBall;
        // Hiding is not applied here; FixedUpdate deactivates the object once the ball finishes
        // its glide or is an end ball.
        if (bRenderBall == true)
        {
            gameObject.SetActive(true);
        }
    }

    public bool GetRenderBall()
    {
        return bRenderBall;
    }

    public void SetGoToStartBall(bool _bEnable)
    {
        bGoToStart = _bEnable;
    }

    public void SetGoToStartBallPosition(Vector3 _vPosition)
    {
        vStartBallPos = _vPosition;
        fGoToStartTimer = Time.time;
    }

    public void ResetLastHitItem(bool _bLastHit)
    {
        bLastHitItem = _bLastHit;
    }

    public void SetBallSize(float _fBallSize)
    {
        // Width and height are both set to the given size, so the ball stays square.
        GetComponent<RectTransform>().sizeDelta = new Vector3(_fBallSize, _fBallSize);
    }

    public void SetBallSprite(Sprite _spr)
    {
        myImage.sprite = _spr;
    }

    public void SetBallShape(int _nShapeNum)
    {
        nShapeNum = _nShapeNum;
    }
}
