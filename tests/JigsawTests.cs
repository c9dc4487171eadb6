/*
 * Checks the jigsaw mode in scene 2. Choosing a level shows the faded image and fills each tray
 * slot with a piece of a different shape. A dragged piece snaps to the pivot of its own ShapeIndex
 * or goes back to its tray slot. Placing every piece wins, and Retry and Next keep the level and
 * step the image. Drags are world points sent through Session as down, move and up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JigsawTests : Session
{
    public JigsawTests() : base(2)
    {
    }

    static void Choose(int level)
    {
        // Caches the level, swaps the level list for the pieces panel and that level's board, then
        // lets 0.1 s pass.
        Run("send JigsawManager CacheLevelMode " + level, "send LevelSelect SetActive false", "send Pieces SetActive true", "send Level" + level + " SetActive true", "wait 0.1");
    }

    /// <summary>
    /// Each tray slot holds one child whose second child carries the PieceMove.
    /// </summary>
    static PieceMove[] TrayPieces => JigsawManager.Instance.Placeholder.Select(t => t.transform.GetChild(0).GetChild(1).GetComponent<PieceMove>()).ToArray();

    static string Faded => JigsawSpawner.Instance.fadedImage.GetComponent<Image>().sprite.name;

    static Vector3 PivotOf(PieceMove piece) => JigsawSpawner.Instance.PlaceHolder_Pivot[piece.ShapeIndex].position;

    [Fact]
    public void ChoosingALevelShowsTheImageAndFillsEachTraySlotWithADifferentPiece()
    {
        Choose(1);
        Assert.Equal("1", Faded);
        Assert.All(JigsawManager.Instance.Placeholder, t => Assert.Equal(1, t.transform.childCount));
        Assert.Equal(3, TrayPieces.Select(p => p.ShapeIndex).Distinct().Count());
        Assert.All(TrayPieces, p => Assert.Equal("1", p.transform.GetChild(0).GetComponent<Image>().sprite.name));
    }

    [Fact]
    public void APieceSnapsToItsOwnPivotAndOtherwiseGoesBack()
    {
        Choose(1);
        PieceMove piece = TrayPieces[0];
        Transform tray = piece.transform.parent.parent;
        Printed();
        // Dropped away from its pivot, the piece goes back to its slot and the device vibrates.
        Drag(tray.position, new Vector2(0, 0));
        Assert.Equal(tray.position, piece.transform.position);
        Assert.Contains("[vibrate]", Printed());

        // Half a unit from its pivot is close enough to snap. The piece is reparented under the
        // pivot and a new piece refills the tray, giving four distinct shapes.
        Drag(tray.position, PivotOf(piece) + new Vector3(0.5f, 0, 0));
        Assert.Equal(PivotOf(piece), piece.transform.position);
        Assert.Same(JigsawSpawner.Instance.PlaceHolder_Pivot[piece.ShapeIndex], piece.transform.parent.parent);
        Assert.Contains("[audio] placed", Printed());
        Assert.NotSame(piece, TrayPieces[0]);
        Assert.Equal(4, TrayPieces.Select(p => p.ShapeIndex).Append(piece.ShapeIndex).Distinct().Count());

        // Pressed again, a placed piece stays and takes no new piece from the tray.
        Drag(PivotOf(piece), new Vector2(0, 0));
        Assert.Equal(PivotOf(piece), piece.transform.position);
        // Three first spawns plus one refill make four, and pressing the placed piece adds none.
        Assert.Equal(4, JigsawSpawner.Instance.InstantiatedObj.Count);

        // Sent back by Retry, it can be dragged again.
        piece.Retry();
        Run(At("down", piece.transform.position), "move 0 0");
        Assert.Equal(new Vector3(0, 0, 0), piece.transform.position);
        Run("up");

        // A drag cut short by the pause goes back to its slot in the tray.
        PieceMove next = TrayPieces[1];
        Run(At("down", next.transform.position), "move 0 0", "key Escape", "up", "send PauseMenu SetActive false");
        Assert.Same(next.Spawnparent, next.transform.parent);
        Assert.Equal(next.startPos, next.transform.position);
    }

    [Fact]
    public void PlacingEveryPieceWins()
    {
        // Level 0 is expected to have four pieces, which are placed one after another.
        Choose(0);
        for (int i = 0; i < 4; i++)
        {
            PieceMove piece = Object.FindObjectsOfType<PieceMove>().First(p => !p.isDragging);
            Drag(piece.transform.position, PivotOf(piece));
        }
        Assert.Contains("Winner", Printed());
        Assert.False(JigsawSpawner.Instance.victory.activeSelf);
        // The Winner line is printed at once, but the victory panel opens only after half a
        // second.
        Run("wait 0.5");
        Assert.True(JigsawSpawner.Instance.victory.activeSelf);
    }

    [Fact]
    public void RetryKeepsLevelAndImageAndNextTakesTheNextImage()
    {
        Choose(2);
        Run("send JigsawManager Retry", "wait 0.1");
        // Retry keeps level 2's board open and the level list hidden.
        Assert.True(JigsawManager.Instance.level_Object[2].activeSelf);
        Assert.False(JigsawManager.Instance.levelObject.activeSelf);
        Assert.Equal("1", Faded);
        Assert.All(JigsawManager.Instance.Placeholder, t => Assert.Equal(1, t.transform.childCount));
        Run("send JigsawManager Next", "wait 0.1");
        Assert.Equal("2", Faded);
        Run("send JigsawManager Next", "wait 0.1", "send JigsawManager Next", "wait 0.1");
        Assert.Equal("1", Faded);

        Run("send JigsawManager Next", "wait 0.1", "send UI GotoMainMenu", "send GameManager CacheMainMenuScene 2", "send Menu DelayLoadScene", "wait 0.1");
        Choose(0);
        Assert.Equal("2", Faded);
    }
}
