using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A brick or an item on the block field. Rows are counted from the top and called Col, as the
/// callers name them; nSlot is the place across the field (0 at the left).
/// </summary>
public class BlockObject : MonoBehaviour
{
    public enum eType
    {
        BRICK,
        ITEM_BALLPLUS,
        ITEM_ARROW,
    }

    [SerializeField]
    private Text textPoint;

    private eType myType;
    private int nCol;
    private int nSlot;
    private int nPoint;
    /// <summary>
    /// Arrow items only: true sweeps the item's column, false its row.
    /// </summary>
    private bool bVertical;
    /// <summary>
    /// Set on an item's first hit. A hit arrow stays for the rest of the turn and is removed when
    /// the turn ends.
    /// </summary>
    private bool bHit;

    public void SetBlock(eType _eType, int _nSlot, int _nPoint, bool _bVertical, Vector2 _vSize)
    {
        myType = _eType;
        nSlot = _nSlot;
        nPoint = _nPoint;
        bVertical = _bVertical;

        GetComponent<RectTransform>().sizeDelta = _vSize;
        GetComponent<BoxCollider2D>().size = _vSize;

        if (myType == eType.BRICK)
        {
            textPoint.text = nPoint.ToString();
        }
        else
        {
            textPoint.gameObject.SetActive(false);
        }

        if (bVertical)
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        }
    }

    public void HitBall(int _nDamage)
    {
        switch (myType)
        {
            case eType.BRICK:
                // A brick already broken this frame waits for Destroy and takes no more hits.
                if (nPoint <= 0)
                {
                    return;
                }

                nPoint -= _nDamage;
                textPoint.text = nPoint.ToString();
                SoundData.PlayEff(SoundData.eType.BRICK_HIT);

                if (nPoint <= 0)
                {
                    ParticleObject _particle = Instantiate(Resources.Load("Prefabs/Game/ParticleObject", typeof(GameObject)) as GameObject, GlobalData.objCanvasGame.transform).GetComponent<ParticleObject>();
                    _particle.transform.position = transform.position;
                    _particle.ShowParticle();

                    RemoveBlock();
                }
                break;

            case eType.ITEM_BALLPLUS:
                if (bHit)
                {
                    return;
                }
                bHit = true;

                PlayerManager.Instance.AddBall();
                SoundData.PlayEff(SoundData.eType.ADD_BALL);

                BallDrop _ballDrop = Instantiate(Resources.Load("Prefabs/Game/BallDrop", typeof(GameObject)) as GameObject, GlobalData.objCanvasGame.transform).GetComponent<BallDrop>();
                _ballDrop.SetPosition(transform.position);

                RemoveBlock();
                break;

            case eType.ITEM_ARROW:
                bHit = true;

                SoundData.PlayEff(SoundData.eType.LASER_EFFECT);
                EffectArrow _effect = Instantiate(Resources.Load("Prefabs/Game/EffectArrow", typeof(GameObject)) as GameObject, GlobalData.objCanvasGame.transform).GetComponent<EffectArrow>();
                _effect.ShowEffect(bVertical, transform.position);

                HitLine(_nDamage);
                break;
        }
    }

    /// <summary>
    /// Hits every brick in this arrow's column (vertical) or row (horizontal) once.
    /// </summary>
    private void HitLine(int _nDamage)
    {
        // Bricks leave the group as they break, so the line is gathered first.
        Transform _group = transform.parent;
        List<BlockObject> _listLine = new List<BlockObject>();
        for (int i = 0; i < _group.childCount; i++)
        {
            BlockObject _block = _group.GetChild(i).GetComponent<BlockObject>();
            if (_block.myType != eType.BRICK)
            {
                continue;
            }

            if ((bVertical && _block.nSlot == nSlot) || (!bVertical && _block.nCol == nCol))
            {
                _listLine.Add(_block);
            }
        }

        for (int i = 0; i < _listLine.Count; i++)
        {
            _listLine[i].HitBall(_nDamage);
        }
    }

    /// <summary>
    /// Takes the block out of the group and the raycasts at once; the object goes at frame end.
    /// </summary>
    public void RemoveBlock()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        transform.SetParent(null);
        Destroy(gameObject);
    }

    #region inline

    public eType GetBlockObjectType()
    {
        return myType;
    }

    public int GetCol()
    {
        return nCol;
    }

    public void SetCol(int _nCol)
    {
        nCol = _nCol;
    }

    public int GetSlot()
    {
        return nSlot;
    }

    public bool GetHit()
    {
        return bHit;
    }

    #endregion
}
