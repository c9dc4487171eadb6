/*
 * Tests two puzzle modes by driving input through the Session base class, which gets a number in
 * its constructor and supplies Drag, Run, At and Printed. MatchingTests checks that three distinct
 * shapes come with matching outlines, shadows and shuffled labels, and that a shape snaps only
 * into its own outline. It also checks that matching all three wins and that the camera fits the
 * background. ShapePuzzleTests checks that one prefab clone is spawned with all its pieces, that
 * pieces snap when close to their outline and then stay put, and that placing every piece wins.
 */
using System.Linq;
using JigsawPuzzle;
using UnityEngine;
using Xunit;

public class MatchingTests : Session
{
    public MatchingTests() : base(3)
    {
    }

    static Spawner Spawner => Spawner.Instance;

    /// <summary>
    /// Single throws unless exactly one EmptySlot carries the given placeholderIndex.
    /// </summary>
    static Vector3 SlotOf(int index) => Object.FindObjectsOfType<EmptySlot>().Single(s => s.placeholderIndex == index).transform.position;

    [Fact]
    public void TheRoundShowsThreeDifferentShapesWithOutlinesAndLabelsShuffledTogether()
    {
        string[] shapes = Spawner.Mainshape_Collector.Select(r => r.sprite.name).ToArray();
        Assert.Equal(3, shapes.Distinct().Count());
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(shapes[i], Spawner.PlaceHolder_Collector[i].sprite.name);
            Assert.Equal(shapes[i], Spawner.Shadow_Collector[i].sprite.name);
            Transform parent = Spawner.EmptyObjects.GetChild(i);
            int slot = parent.GetChild(0).GetComponent<EmptySlot>().placeholderIndex;
            Assert.Equal(1, parent.childCount);
            // Sprite names are numbers, possibly with "(Clone)" appended, and they count from 1: a
            // sprite named "2(Clone)" selects ShapeNames[1]. Label i names the shape indexed by
            // the slot under EmptyObjects child i, so labels follow the shuffled outlines.
            Assert.Equal(Shapes.ShapeNames[int.Parse(shapes[slot].Replace("(Clone)", "")) - 1], Spawner.ShapeText[i].text);
        }
    }

    [Fact]
    public void AShapeSnapsIntoItsOwnOutlineAndOtherwiseGoesBack()
    {
        Transform shape = Spawner.MainShape[0].transform;
        Printed();
        Drag(shape.position, SlotOf(1));
        // (-3, -3, 0) is where shape 0 is expected to start, so a drag onto the wrong outline
        // sends it back there.
        Assert.Equal(new Vector3(-3, -3, 0), shape.position);
        Assert.Contains("[vibrate]", Printed());

        // The pointer stays down half a unit above slot 0, so the enlarged 1.2 scale of the
        // hovered outline can be checked before release.
        Run("down -3 -3", At("move", SlotOf(0) + new Vector3(0, 0.5f, 0)), "wait 0.1");
        Transform slot = Spawner.emptyPlace.Single(s => s.GetComponent<EmptySlot>().placeholderIndex == 0).transform;
        Assert.Equal(Vector2.one * 1.2f, (Vector2)slot.localScale);
        Run("up");
        Assert.Same(slot.parent, shape.parent);
        Assert.Equal(slot.position, shape.position);
        Assert.Contains("[audio] placed", Printed());
    }

    [Fact]
    public void MatchingAllThreeWins()
    {
        for (int i = 0; i < 3; i++)
        {
            Drag(Spawner.MainShape[i].transform.position, SlotOf(i));
        }
        Assert.Contains("winner", Printed());
        Run("wait 0.5");
        Assert.True(Spawner.victory.activeSelf);
        Assert.Contains("[audio] victory", Printed());
    }

    [Fact]
    public void TheCameraFitsTheBackgroundWidth()
    {
        // For a 10.8-unit-wide view at a 1080 by 1920 aspect, the height is 19.2 and the
        // orthographic size is half of that, 9.6.
        Assert.Equal(10.8f * 1920 / 1080 / 2, Camera.main.orthographicSize, 4);
        Bounds bounds = CamCollider.OrthographicBounds();
        Assert.Equal(10.8f, bounds.size.x, 4);
        Assert.Equal(19.2f, bounds.size.y, 4);
        Assert.Equal(Camera.main.transform.position, bounds.center);
    }
}

public class ShapePuzzleTests : Session
{
    public ShapePuzzleTests() : base(4)
    {
    }

    static MainPiece[] Pieces => LevelSpawner.Instance.SpawnedPieces;

    [Fact]
    public void TheLevelIsOneShapeWithAllItsPieces()
    {
        Transform level = LevelSpawner.Instance.transform;
        GameObject prefab = LevelSpawner.Instance.Prefabs[LevelSpawner.Instance.objectNum];
        Assert.Equal(1, level.childCount);
        Assert.Equal(prefab.name + "(Clone)", level.GetChild(0).name);
        Assert.Equal(prefab.transform.childCount, Pieces.Length);
        Assert.All(Pieces, p => Assert.Same(level.GetChild(0), p.parentObject.parent));
    }

    [Fact]
    public void APieceSnapsNearItsOutlineOtherwiseGoesBackAndOncePlacedStays()
    {
        MainPiece piece = Pieces[0];
        Vector3 start = piece.pieceObject.transform.position, outline = piece.parentObject.position;
        Printed();
        // An offset of 2.5 units below the outline is too far to snap, while 1.5 units to the
        // right is close enough.
        Drag(start, outline + new Vector3(0, -2.5f, 0));
        Assert.Equal(start, piece.pieceObject.transform.position);
        Assert.Contains("[vibrate]", Printed());

        Drag(start, outline + new Vector3(1.5f, 0, 0));
        Assert.Equal(outline, piece.pieceObject.transform.position);
        Assert.Contains("[audio] placed", Printed());
        // Once placed, a piece ignores further drags.
        Drag(outline, start);
        Assert.Equal(outline, piece.pieceObject.transform.position);
    }

    [Fact]
    public void PlacingEveryPieceWins()
    {
        foreach (MainPiece piece in Pieces)
        {
            Drag(piece.pieceObject.transform.position, piece.parentObject.position);
        }
        Assert.Contains("winner", Printed());
        // "winner" is printed at once, but the victory object only appears after the half-second
        // wait.
        Assert.False(LevelSpawner.Instance.victory.activeSelf);
        Run("wait 0.5");
        Assert.True(LevelSpawner.Instance.victory.activeSelf);
        Assert.Contains("[audio] completed", Printed());
    }
}
