/*
 * Plays runs through the same Host and TestGame harness to check the game's rules. Helpers start a
 * run from the play button, list the BlockObjects under the block group, aim by setting the bottom
 * slider and letting go, and run frames until an object appears or the shot ends. Block state is
 * set directly with SetBlock, HitBall, NextTurn and ChangeState, so each rule can be checked
 * without a random row deciding the outcome. Most tests end by asserting that Host.Errors stayed
 * empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Play jobs (aim, shoot, items, warning, slider, turn end) and the rules they rest on.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Starts a run from the menu's play button: one ball, a first row at row 0.
    /// </summary>
    private static void StartRun()
    {
        TestGame.Start();
        Assert.True(Host.Tap("GameManager", "ButtonPlay"));
        Host.Frame();
        Assert.Equal(GameManager.GameState.GameReady, GameManager.GetGameState());
    }

    private static List<BlockObject> Blocks()
    {
        Transform group = BlockManager.Instance.GetBlockGroup().transform;
        // Assumes every child of the block group carries a BlockObject; a child without one would
        // appear as null.
        return Enumerable.Range(0, group.childCount).Select(i => group.GetChild(i).GetComponent<BlockObject>()).ToList();
    }

    private static List<BlockObject> Blocks(BlockObject.eType _eType)
    {
        return Blocks().Where(b => b.GetBlockObjectType() == _eType).ToList();
    }

    private static string Points(BlockObject _block)
    {
        // A block's points are the text of the first Text beneath it.
        return _block.GetComponentInChildren<Text>().text;
    }

    private static Vector2 Cell(BlockObject _block)
    {
        // The collider size serves as the cell size, so SetBlock can be called again without
        // changing the block's size.
        return _block.GetComponent<BoxCollider2D>().size;
    }

    /// <summary>
    /// Drags the bottom slider to the value that aims at the target, then lets go.
    /// </summary>
    private static void AimAndShoot(Vector3 _vTarget)
    {
        Vector3 dir = _vTarget - PlayerManager.Instance.GetPlayerBallPosition();
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        Host.Tap("BottomSliderBar", "PointerDown");
        // The slider maps 0 to 170° and 1 to 10° in a straight line, so value = (170 - angle) /
        // 160: a target straight up at 90° gives 0.5, one at 130° gives 0.25. The invariant
        // culture keeps the decimal point out of the current culture's hands.
        Host.Tap("BottomSliderBar", "SetSliderValue", ((170f - angle) / 160f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Host.Tap("BottomSliderBar", "ChangeValue");
        // One frame lets the aim apply before PointerUp, and another lets the shot start.
        Host.Frame();
        Host.Tap("BottomSliderBar", "PointerUp");
        Host.Frame();
        Assert.Equal(GameManager.GameState.GameShoot, GameManager.GetGameState());
    }

    /// <summary>
    /// Runs frames until an object of type T is in the scene, at most 100.
    /// </summary>
    private static T WaitFor<T>() where T : Object
    {
        T found = null;
        // Gives up after 100 frames and then returns null; callers assert the result.
        for (int i = 0; i < 100 && found == null; i++)
        {
            Host.Frame();
            found = TestGame.Find<T>();
        }
        return found;
    }

    private static void RunUntilReady()
    {
        // At most 1000 frames; if the shot has not ended by then, the assertion fails.
        for (int i = 0; i < 1000 && GameManager.GetGameState() == GameManager.GameState.GameShoot; i++)
        {
            Host.Frame();
        }
        Assert.Equal(GameManager.GameState.GameReady, GameManager.GetGameState());
    }

    [Fact]
    public void ShotBallHitsABrickBouncesAndComesBack()
    {
        StartRun();
        BlockObject brick = Blocks(BlockObject.eType.BRICK)[0];
        // Five points means the single hit leaves the brick standing, at "4".
        brick.SetBlock(BlockObject.eType.BRICK, brick.GetSlot(), 5, false, Cell(brick));
        Vector3 start = PlayerManager.Instance.GetPlayerBallPosition();

        AimAndShoot(brick.transform.position);
        Transform ball = PlayerManager.Instance.GetBallGroup().transform.GetChild(0);
        Host.RunFrames(5);
        // Five frames carry the ball more than 50 units above the launch point, so it really left.
        Assert.True(ball.position.y > start.y + 50f);
        RunUntilReady();

        Assert.Equal("4", Points(brick));
        // The turn end moved every row down one, so the brick that was at row 0 is now at row 1.
        Assert.Equal(1, brick.GetCol());
        // The score counts finished turns: one shot gives 1.
        Assert.Equal(1, ScoreManager.Instance.GetCurrentScore());
        // The ball came back down on the bottom line and glides to the new launch point there.
        Host.RunSeconds(0.5f);
        Assert.Equal(PlayerManager.Instance.GetPlayerBallPosition().y, ball.position.y, 2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BallPlusItemDropsABallAndAddsOneForTheNextTurn()
    {
        StartRun();
        BlockObject item = Blocks(BlockObject.eType.ITEM_BALLPLUS)[0];

        AimAndShoot(item.transform.position);
        // Touching the ball-plus item takes it out of the block group and drops a BallDrop.
        BallDrop drop = WaitFor<BallDrop>();
        Assert.NotNull(drop);
        Assert.DoesNotContain(item, Blocks());
        RunUntilReady();
        Host.RunSeconds(1f);
        Assert.True(drop == null);

        // Any direction works here; what counts is that two balls leave this time.
        AimAndShoot(new Vector3(-360f, 0f, 0f));
        Host.RunSeconds(0.3f);
        Assert.Equal(2, PlayerManager.Instance.GetBallGroup().transform.childCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArrowItemFlashesAndBreaksItsRowIntoParticles()
    {
        StartRun();
        BlockObject old = Blocks(BlockObject.eType.ITEM_BALLPLUS)[0];
        GameObject prefab = Resources.Load("Prefabs/Game/ItemArrow", typeof(GameObject)) as GameObject;
        BlockObject arrow = Object.Instantiate(prefab, BlockManager.Instance.GetBlockGroup().transform).GetComponent<BlockObject>();
        // The arrow takes the slot, position and cell size of the row's ball-plus item, which is
        // then removed.
        arrow.SetBlock(BlockObject.eType.ITEM_ARROW, old.GetSlot(), 0, false, Cell(old));
        arrow.transform.localPosition = old.transform.localPosition;
        old.RemoveBlock();
        // Removes any other arrows in the row, so only this one acts.
        Blocks(BlockObject.eType.ITEM_ARROW).Where(b => b != arrow).ToList().ForEach(b => b.RemoveBlock());
        List<BlockObject> bricks = Blocks(BlockObject.eType.BRICK);
        foreach (BlockObject brick in bricks)
        {
            // One point each, so a single arrow hit breaks every brick.
            brick.SetBlock(BlockObject.eType.BRICK, brick.GetSlot(), 1, false, Cell(brick));
        }

        AimAndShoot(arrow.transform.position);
        EffectArrow effect = WaitFor<EffectArrow>();
        Assert.NotNull(effect);
        // Each broken brick leaves one ParticleObject, at the moment the arrow is hit.
        Assert.Equal(bricks.Count, Object.FindObjectsOfType<ParticleObject>().Length);
        Assert.Empty(Blocks(BlockObject.eType.BRICK));
        Host.RunSeconds(0.3f);
        // The arrow effect is gone within 0.3 seconds, and the particles within one more second.
        Assert.True(effect == null);
        Host.RunSeconds(1f);
        Assert.Empty(Object.FindObjectsOfType<ParticleObject>());
        // A hit arrow goes at the turn end.
        RunUntilReady();
        Assert.DoesNotContain(arrow, Blocks());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WarningShowsWhenABrickReachesRowNine()
    {
        StartRun();
        Transform warning = GameObject.Find("Warning").transform;
        for (int i = 0; i < 8; i++)
        {
            // Eight turns move the first row from 0 to 8, which is not yet enough for the warning.
            BlockManager.Instance.NextTurn();
        }
        Host.Frame();
        Assert.False(warning.GetChild(0).gameObject.activeSelf);

        BlockManager.Instance.NextTurn();
        Host.Frame();
        // The ninth turn brings a brick to row 9, and both of the warning's children show in the
        // next frame.
        Assert.True(warning.GetChild(0).gameObject.activeSelf);
        Assert.True(warning.GetChild(1).gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SliderAimsTheGuideAndLettingGoShootsThatWay()
    {
        StartRun();
        Vector3 start = PlayerManager.Instance.GetPlayerBallPosition();
        Host.Tap("BottomSliderBar", "PointerDown");
        // Value 0 aims up and left at 170°; the guide takes the color set for ball 1.
        Host.Tap("BottomSliderBar", "SetSliderValue", "0");
        Host.Tap("BottomSliderBar", "ChangeValue");
        Host.Frame();
        GameObject guide = GameObject.Find("Guide");
        Assert.NotNull(guide);
        Vector3 aim = guide.transform.position - start;
        Assert.Equal(170f, Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg, 1);
        Assert.Equal(BallData.GetGuideColor(1), guide.GetComponent<Image>().color);

        Host.Tap("BottomSliderBar", "SetSliderValue", "1");
        Host.Tap("BottomSliderBar", "ChangeValue");
        Host.Frame();
        aim = guide.transform.position - start;
        Assert.Equal(10f, Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg, 1);

        // Guide mode 1 hides it while aiming.
        UserData.SAVE_DATA.GuideMode = 1;
        // SetGuideMode reads GuideMode from the save again.
        GuideManager.Instance.SetGuideMode();
        Host.Frame();
        Assert.False(guide.activeSelf);

        Host.Tap("BottomSliderBar", "PointerUp");
        Host.Frame();
        Assert.Equal(GameManager.GameState.GameShoot, GameManager.GetGameState());
        Transform ball = PlayerManager.Instance.GetBallGroup().transform.GetChild(0);
        Host.RunFrames(3);
        // Value 1 aims right at 10°, so three frames carry the ball more than 40 units right.
        Assert.True(ball.position.x > start.x + 40f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TurnsScoreAndMoveRowsUntilABrickPassesRowNine()
    {
        StartRun();
        BlockObject first = Blocks(BlockObject.eType.BRICK)[0];
        // 1000 points keeps this brick whole while the turns below move it.
        first.SetBlock(BlockObject.eType.BRICK, first.GetSlot(), 1000, false, Cell(first));
        AimAndShoot(first.transform.position);
        RunUntilReady();
        Assert.Equal(1, ScoreManager.Instance.GetCurrentScore());
        Assert.Equal(1, first.GetCol());

        for (int turn = 2; turn <= 9; turn++)
        {
            // ChangeState(GameTurnEnd) moves the rows, scores and returns to GameReady in the same
            // call, with no frames in between.
            GameManager.ChangeState(GameManager.GameState.GameTurnEnd);
            Assert.Equal(GameManager.GameState.GameReady, GameManager.GetGameState());
        }
        Assert.Equal(9, first.GetCol());
        GameManager.ChangeState(GameManager.GameState.GameTurnEnd);
        // The tenth turn end takes the brick past row 9: the game is over, and the score counts
        // all 10 turns.
        Assert.Equal(GameManager.GameState.GameOver, GameManager.GetGameState());
        Assert.Equal(10, ScoreManager.Instance.GetCurrentScore());
        Assert.NotNull(TestGame.Find<PopupContinue>());

        // The continue clears rows 7 and below.
        BlockManager.Instance.ClearBottomRows();
        Assert.DoesNotContain(first, Blocks());
        Assert.All(Blocks(), b => Assert.True(b.GetCol() < 7));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CheckInnerBoundMovesOnlyOutsidePointsInside()
    {
        TestGame.Reset();
        Vector3 inner = Vector3.zero;
        // (360, -456) lies on the inner bound itself; the call returns false and leaves inner
        // untouched.
        Assert.False(BoundManager.Instance.CheckInnerBound(new Vector3(360f, -456f, 0f), ref inner));
        Assert.Equal(Vector3.zero, inner);

        Assert.True(BoundManager.Instance.CheckInnerBound(new Vector3(-400f, 0f, 0f), ref inner));
        // A point outside is pulled to 0.5 inside the edge it crossed: x -400 gives -359.5, y 500
        // gives 407.5, y -460 gives -455.5; a coordinate that is already inside, such as x 10, is
        // kept.
        Assert.Equal(new Vector3(-359.5f, 0f, 0f), inner);
        Assert.True(BoundManager.Instance.CheckInnerBound(new Vector3(370f, 500f, 0f), ref inner));
        Assert.Equal(new Vector3(359.5f, 407.5f, 0f), inner);
        Assert.True(BoundManager.Instance.CheckInnerBound(new Vector3(10f, -460f, 0f), ref inner));
        Assert.Equal(new Vector3(10f, -455.5f, 0f), inner);
    }

    [Fact]
    public void NextTurnMovesEveryRowAndBringsARowOfTurnScaledBricks()
    {
        StartRun();
        // Balance bounds for the number of bricks in a new row and for brick points per turn.
        int nMin = (int)BalanceData.GetValue(BalanceData.eType.T_BRICK_MIN);
        int nMax = (int)BalanceData.GetValue(BalanceData.eType.T_BRICK_MAX);
        float fMin = BalanceData.GetValue(BalanceData.eType.T_MIN_F);
        float fMax = BalanceData.GetValue(BalanceData.eType.T_MAX_F);

        for (int turn = 1; turn <= 9; turn++)
        {
            if (turn > 1)
            {
                // Records each block's row before NextTurn, so every one can be checked to have
                // moved down by exactly one.
                Dictionary<BlockObject, int> before = Blocks().ToDictionary(b => b, b => b.GetCol());
                Assert.True(BlockManager.Instance.NextTurn());
                Assert.All(before, p => Assert.Equal(p.Value + 1, p.Key.GetCol()));
            }
            List<BlockObject> row = Blocks().Where(b => b.GetCol() == 0).ToList();
            List<BlockObject> bricks = row.Where(b => b.GetBlockObjectType() == BlockObject.eType.BRICK).ToList();
            // A new row at 0 has between T_BRICK_MIN and T_BRICK_MAX bricks, exactly one ball-plus
            // item, at most one arrow and no two blocks in the same slot.
            Assert.InRange(bricks.Count, nMin, nMax);
            Assert.Single(row, b => b.GetBlockObjectType() == BlockObject.eType.ITEM_BALLPLUS);
            Assert.InRange(row.Count(b => b.GetBlockObjectType() == BlockObject.eType.ITEM_ARROW), 0, 1);
            Assert.Equal(row.Count, row.Select(b => b.GetSlot()).Distinct().Count());
            // Brick points scale with the turn: if T_MIN_F were 1.5 and T_MAX_F 2, turn 4 would
            // allow 6 to 8 points.
            Assert.All(bricks, b => Assert.InRange(int.Parse(Points(b)), Mathf.RoundToInt(turn * fMin), Mathf.RoundToInt(turn * fMax)));
        }
    }

    [Fact]
    public void HitBallBreaksABrickAtZeroAndAVerticalArrowHitsOnlyItsColumn()
    {
        StartRun();
        List<BlockObject> bricks = Blocks(BlockObject.eType.BRICK);
        BlockObject brick = bricks[0];
        brick.SetBlock(BlockObject.eType.BRICK, brick.GetSlot(), 2, false, Cell(brick));
        // Two points: one hit leaves "1" and the brick stays in the group.
        brick.HitBall(1);
        Assert.Equal("1", Points(brick));
        Assert.Contains(brick, Blocks());
        brick.HitBall(1);
        brick.HitBall(1);
        Assert.DoesNotContain(brick, Blocks());
        // After these calls the brick has left the group and just one ParticleObject exists.
        Assert.Single(Object.FindObjectsOfType<ParticleObject>());

        // Row 1 after a turn; a vertical arrow in row 0 of the same slot hits only that column.
        BlockObject other = bricks[1];
        other.SetBlock(BlockObject.eType.BRICK, other.GetSlot(), 3, false, Cell(other));
        // The turn moves the other brick to row 1 and brings a new row 0.
        BlockManager.Instance.NextTurn();
        BlockObject arrow = Object.Instantiate(Resources.Load("Prefabs/Game/ItemArrow", typeof(GameObject)) as GameObject, BlockManager.Instance.GetBlockGroup().transform).GetComponent<BlockObject>();
        // The true argument makes this arrow vertical; it sits in row 0 in the other brick's slot,
        // with a 60 by 60 cell.
        arrow.SetBlock(BlockObject.eType.ITEM_ARROW, other.GetSlot(), 0, true, new Vector2(60f, 60f));
        // Records every other brick's points before the arrow is hit.
        Dictionary<BlockObject, string> points = Blocks(BlockObject.eType.BRICK).Where(b => b != other).ToDictionary(b => b, Points);
        arrow.HitBall(1);
        Assert.Equal("2", Points(other));
        // Only the bricks in the arrow's slot lose a point, as the other brick does going from 3
        // to 2; bricks in all other slots keep theirs.
        Assert.All(points, p => Assert.Equal(p.Key.GetSlot() == other.GetSlot() ? (int.Parse(p.Value) - 1).ToString() : p.Value, Points(p.Key)));
        Assert.Empty(Host.Errors);
    }
}
