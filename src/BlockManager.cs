using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bricks and items of the field. Row 0 lies under the top wall; each turn every block moves one
/// row down and a new row 0 comes in.
/// </summary>
public class BlockManager : Singleton<BlockManager>
{
    private const int nMaxBlockCol = 9;
    private const int nSlotCount = 7;
    /// <summary>
    /// The continue clears this row and every row below it.
    /// </summary>
    private const int nClearCol = 7;
    private const float fBlockHeight = 72f;
    private const float fSlotWidth = (BoundManager.fFieldRight - BoundManager.fFieldLeft) / nSlotCount;
    private const float fItemSize = 60f;

    private GameObject objBlockGroup;

    private GameObject objBrick;
    private GameObject objItemBallPlus;
    private GameObject objItemArrow;

    private int nTurn;

    #region UnityBaseFunctions

    protected override void OnInit()
    {
        objBrick = Resources.Load("Prefabs/Game/Brick", typeof(GameObject)) as GameObject;
        objItemBallPlus = Resources.Load("Prefabs/Game/ItemBallPlus", typeof(GameObject)) as GameObject;
        objItemArrow = Resources.Load("Prefabs/Game/ItemArrow", typeof(GameObject)) as GameObject;
    }

    #endregion

    public void ResetBlock()
    {
        ExFunction.DeleteChild(GetBlockGroup());
        nTurn = 0;
    }

    /// <summary>
    /// False when a brick has moved past the last row, which ends the game; items that do are
    /// removed.
    /// </summary>
    public bool NextTurn()
    {
        nTurn++;

        bool _bAlive = true;
        List<BlockObject> _listBlock = GetBlocks();
        for (int i = 0; i < _listBlock.Count; i++)
        {
            BlockObject _block = _listBlock[i];

            if (_block.GetHit())
            {
                _block.RemoveBlock();
                continue;
            }

            _block.SetCol(_block.GetCol() + 1);

            if (_block.GetCol() > nMaxBlockCol)
            {
                if (_block.GetBlockObjectType() != BlockObject.eType.BRICK)
                {
                    _block.RemoveBlock();
                    continue;
                }

                _bAlive = false;
            }

            _block.transform.localPosition = GetBlockPosition(_block.GetCol(), _block.GetSlot());
        }

        AddTopRow();

        return _bAlive;
    }

    /// <summary>
    /// The continue: the blocks of the bottom rows go so play can go on.
    /// </summary>
    public void ClearBottomRows()
    {
        List<BlockObject> _listBlock = GetBlocks();
        for (int i = 0; i < _listBlock.Count; i++)
        {
            if (_listBlock[i].GetCol() >= nClearCol)
            {
                _listBlock[i].RemoveBlock();
            }
        }
    }

    #region PrivateFunctions

    /// <summary>
    /// One ball-plus item always gets a slot, so at most six bricks come in; an arrow item comes
    /// one turn in three when a slot is left.
    /// </summary>
    private void AddTopRow()
    {
        List<int> _listSlot = new List<int>();
        for (int i = 0; i < nSlotCount; i++)
        {
            _listSlot.Add(i);
        }

        int _nBrickMin = (int)BalanceData.GetValue(BalanceData.eType.T_BRICK_MIN);
        int _nBrickMax = (int)BalanceData.GetValue(BalanceData.eType.T_BRICK_MAX);
        float _fMinF = BalanceData.GetValue(BalanceData.eType.T_MIN_F);
        float _fMaxF = BalanceData.GetValue(BalanceData.eType.T_MAX_F);

        int _nBrickCount = Mathf.Min(Random.Range(_nBrickMin, _nBrickMax + 1), nSlotCount - 1);
        Vector2 _vBrickSize = new Vector2(fSlotWidth, fBlockHeight);

        for (int i = 0; i < _nBrickCount; i++)
        {
            int _nPoint = Mathf.Max(1, Mathf.RoundToInt(nTurn * Random.Range(_fMinF, _fMaxF)));
            MakeBlock(objBrick, BlockObject.eType.BRICK, TakeSlot(_listSlot), _nPoint, false, _vBrickSize);
        }

        MakeBlock(objItemBallPlus, BlockObject.eType.ITEM_BALLPLUS, TakeSlot(_listSlot), 0, false, new Vector2(fItemSize, fItemSize));

        if (_listSlot.Count > 0 && Random.Range(0, 3) == 0)
        {
            MakeBlock(objItemArrow, BlockObject.eType.ITEM_ARROW, TakeSlot(_listSlot), 0, Random.Range(0, 2) == 0, new Vector2(fItemSize, fItemSize));
        }
    }

    private int TakeSlot(List<int> _listSlot)
    {
        int _nIndex = Random.Range(0, _listSlot.Count);
        int _nSlot = _listSlot[_nIndex];
        _listSlot.RemoveAt(_nIndex);
        return _nSlot;
    }

    private void MakeBlock(GameObject _objPrefab, BlockObject.eType _eType, int _nSlot, int _nPoint, bool _bVertical, Vector2 _vSize)
    {
        BlockObject _block = Instantiate(_objPrefab, GetBlockGroup().transform).GetComponent<BlockObject>();
        _block.SetBlock(_eType, _nSlot, _nPoint, _bVertical, _vSize);
        _block.SetCol(0);
        _block.transform.localPosition = GetBlockPosition(0, _nSlot);
    }

    /// <summary>
    /// Centre of a cell: row 0 takes the 72 units under the field top, slot 0 the left seventh.
    /// </summary>
    private Vector3 GetBlockPosition(int _nCol, int _nSlot)
    {
        return new Vector3(BoundManager.fFieldLeft + fSlotWidth * (_nSlot + 0.5f), BoundManager.fFieldTop - fBlockHeight * (_nCol + 0.5f), 0f);
    }

    /// <summary>
    /// A copy of the group's blocks, safe to walk while blocks leave the group.
    /// </summary>
    private List<BlockObject> GetBlocks()
    {
        List<BlockObject> _listBlock = new List<BlockObject>();
        for (int i = 0; i < GetBlockGroup().transform.childCount; i++)
        {
            _listBlock.Add(GetBlockGroup().transform.GetChild(i).GetComponent<BlockObject>());
        }
        return _listBlock;
    }

    #endregion

    #region inline

    public GameObject GetBlockGroup()
    {
        if (objBlockGroup == null)
        {
            objBlockGroup = new GameObject("BlockGroup");
            objBlockGroup.transform.SetParent(GlobalData.objCanvasGame.transform, false);
        }
        return objBlockGroup;
    }

    public int GetMaxBlockCol()
    {
        return nMaxBlockCol;
    }

    #endregion
}
