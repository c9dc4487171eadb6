/*
 * Checks the sliding-tile puzzle in scene 1. A chosen size builds an n by n board whose last cell
 * holds the object named empty, and taps slide pieces into the empty cell. A solved board shows
 * the hidden tile and then a delayed victory panel. Retry keeps the size and image, while Next
 * keeps the size and steps the image.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GridTests : Session
{
    public GridTests() : base(1)
    {
    }

    static GridPuzzleManager Grid => GridPuzzleManager.Instance;

    static string Image => Grid.image.name;

    [Fact]
    public void ChoosingASizeBuildsAShuffledBoardOfTheCurrentImage()
    {
        Run("send GridPuzzleManager Level 4", "wait 0.1");
        Assert.Equal(16, Grid.Placeholder.Count);
        Assert.Equal(15, Grid.gridPuzzlePieces.Count);
        Assert.Equal("empty", Grid.Placeholder[15].GetChild(0).name);
        // Each piece shows the sprite stored at its home index, and the 15 sprites come from
        // distinct rectangles of the image.
        Assert.All(Grid.gridPuzzlePieces, p => Assert.Same(Grid.GridPuzzleSprites[p.MyPlaceHolderIndex], p.Tile()));
        Assert.Equal(15, Grid.gridPuzzlePieces.Select(p => p.Tile().rect.position).Distinct().Count());
        // Holds only if the shuffle left at least one piece outside its home cell.
        Assert.Contains(Grid.gridPuzzlePieces, p => p.transform.parent != Grid.Placeholder[p.MyPlaceHolderIndex]);
        Assert.Same(Grid.image, Reference_Image.Instance.ref_Image_Obj.sprite.texture);
        Assert.Equal(4, GameManager.Instance.LastSelectMode);

        // Every piece is drawn, the last of the list too: it does not always stay in its own cell.
        // The order is always an even one, which can be solved.
        bool moved = false;
        for (int i = 0; i < 8; i++)
        {
            Run("send GridManager Retry", "wait 0.1");
            int[] order = Grid.Placeholder.Take(15).Select(p => p.GetChild(0).GetComponent<GridPuzzlePiece>().MyPlaceHolderIndex).ToArray();
            // Cell 14 is the last filled cell, and over eight shuffles some piece other than 14
            // must land there at least once.
            moved |= order[14] != 14;
            // Counts inversions, the pairs where a later cell holds a lower index. The order
            // 1,0,2,...,14 has one inversion, which is odd and would fail.
            Assert.Equal(0, Enumerable.Range(0, 15).Sum(a => order.Skip(a + 1).Count(b => b < order[a])) % 2);
        }
        Assert.True(moved);
    }

    [Fact]
    public void TappingAPieceNextToTheEmptyCellSlidesIt()
    {
        Run("send GridPuzzleManager Level 3", "wait 0.1");
        Transform top = Grid.Placeholder[2].GetChild(0), left = Grid.Placeholder[7].GetChild(0), empty = Grid.Placeholder[8].GetChild(0);
        Printed();
        // This tap is expected to log a blank hit and leave the piece of cell 2 where it is.
        Run("tap 0 2");
        Assert.Contains("hit is blank", Printed());
        Assert.Same(Grid.Placeholder[2], top.parent);

        // Cell 7's piece sits beside the empty cell 8, so the two swap parents at once. The empty
        // object jumps to (-1, 0), while the piece glides and reaches (0, 0) only after the wait.
        Run("tap -1 0");
        Assert.Same(Grid.Placeholder[8], left.parent);
        Assert.Same(Grid.Placeholder[7], empty.parent);
        Assert.Equal(new Vector3(-1, 0, 0), empty.position);
        Assert.NotEqual(new Vector3(0, 0, 0), left.position);
        Run("wait 2");
        Assert.Equal(new Vector3(0, 0, 0), left.position);

        // A release while paused leaves the piece ready for the next tap.
        Run("down 0 0", "key Escape", "up", "send PauseMenu SetActive false", "wait 1", "tap -1 0");
        Assert.Same(Grid.Placeholder[8], left.parent);
    }

    [Fact]
    public void SolvingRevealsTheLastTileAndOpensVictoryButNotWhilePaused()
    {
        Run("send GridPuzzleManager Level 3", "wait 0.1");
        // A known layout: every piece home but piece 7, which has traded cells with the empty one.
        foreach (GridPuzzlePiece piece in Grid.gridPuzzlePieces)
        {
            // With false, SetParent keeps the local position rather than the world position.
            piece.transform.SetParent(Grid.Placeholder[piece.MyPlaceHolderIndex == 7 ? 8 : piece.MyPlaceHolderIndex], false);
        }
        Transform empty = GameObject.Find("empty").transform;
        empty.SetParent(Grid.Placeholder[7], false);
        // A tap while paused must not move the piece in cell 8.
        Run("key Escape", "tap 0 0");
        Assert.Same(Grid.Placeholder[7], empty.parent);

        // Moving piece 7 home solves the board: the empty cell's image shows at once, and victory
        // comes only after a delay.
        Run("send PauseMenu SetActive false", "tap 0 0");
        Assert.True(empty.GetComponent<Image>().enabled);
        Assert.False(Grid.victory.activeSelf);
        Run("wait 0.5");
        Assert.True(Grid.victory.activeSelf);
    }

    [Fact]
    public void RetryKeepsSizeAndImageAndNextTakesTheNextImage()
    {
        Run("send GridPuzzleManager Level 4", "send GridManager Retry", "wait 0.1");
        Assert.Equal(16, Grid.Placeholder.Count);
        Assert.Equal("1", Image);
        Run("send GridManager Next", "wait 0.1");
        Assert.Equal(16, Grid.Placeholder.Count);
        Assert.Equal("2", Image);
        Run("send GridManager Next", "wait 0.1", "send GridManager Next", "wait 0.1");
        Assert.Equal("1", Image);

        Run("send GridManager Next", "wait 0.1", "send UI GotoMainMenu", "send GameManager CacheMainMenuScene 1", "send Menu DelayLoadScene", "wait 0.1");
        Run("send GridPuzzleManager Level 3");
        // The image reached by Next is kept through the main menu and a change of size.
        Assert.Equal("2", Image);
    }

    [Fact]
    public void TheReferenceImageTogglesBetweenPopUpAndPopDown()
    {
        Printed();
        Run("send Reference RefrenceImageToggler");
        Assert.True(Find("ReferencePanel").activeSelf);
        Assert.Contains("[animator] PopUp", Printed());
        Run("send Reference RefrenceImageToggler");
        Assert.Contains("[animator] PopDown", Printed());
    }

    [Fact]
    public void TheProbeLogsTheObjectAboveIt()
    {
        Run("send GridPuzzleManager Level 5", "wait 0.1", "send Probe SetActive true");
        // Level 5 has 25 cells, and the probe is expected to print the name of cell 20's child
        // after the separator.
        Assert.Contains("Probe  |  " + Grid.Placeholder[20].GetChild(0).name, Printed());
    }
}

static class GridPieces
{
    /// <summary>The sprite that a grid piece shows.</summary>
    public static Sprite Tile(this GridPuzzlePiece piece) => piece.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite;
}
