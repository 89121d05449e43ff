using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class PuzzleTests
{
    // Swipes in the totems' own frame (unturned here): UP is t.up, RIGHT is -t.right.
    static readonly Vector3 Up = Vector3.up, Down = Vector3.down, Right = Vector3.left, Left = Vector3.right;

    // Tile n (1..9, rows 1 2 3 / 4 5 6 / 7 8 9) sits at a world position away from the origin.
    static Vector3 Tile(int n)
    {
        return new Vector3(10 + (n - 1) % 3 * 2, 0, 10 - (n - 1) / 3 * 2);
    }

    static AlignTotemsPuzzle.PiecePositions Piece(int start, int final)
    {
        return new AlignTotemsPuzzle.PiecePositions { startPosForTotem = start, finalPosForTotem = final };
    }

    // Rounds give {start, final} of red, green, yellow and black.
    static AlignTotemsPuzzle Puzzle(List<string> log, params int[][] rounds)
    {
        Host.Reset();
        GameObject go = new GameObject("Puzzle");
        go.SetActive(false);
        AlignTotemsPuzzle puzzle = go.AddComponent<AlignTotemsPuzzle>();
        puzzle.boardPos = new List<Transform>();
        for (int n = 1; n <= 9; n++)
        {
            puzzle.boardPos.Add(MissionScene.Child(go.transform, "Tile" + n, Tile(n)).transform);
        }
        puzzle.redHighlight.marker = MissionScene.Child(go.transform, "RedMarker", new Vector3(0, 0.1f, 0)).transform;
        puzzle.greenHighlight.marker = MissionScene.Child(go.transform, "GreenMarker", new Vector3(0, 0.1f, 0)).transform;
        puzzle.yellowHighlight.marker = MissionScene.Child(go.transform, "YellowMarker", new Vector3(0, 0.1f, 0)).transform;
        puzzle.redTotem.totem = MissionScene.Child(go.transform, "Red", Vector3.zero).transform;
        puzzle.greenTotem.totem = MissionScene.Child(go.transform, "Green", Vector3.zero).transform;
        puzzle.yellowTotem.totem = MissionScene.Child(go.transform, "Yellow", Vector3.zero).transform;
        puzzle.blackTotem.totem = MissionScene.Child(go.transform, "Black", Vector3.zero).transform;
        puzzle.redTotemRoundData = new List<AlignTotemsPuzzle.PiecePositions>();
        puzzle.greenTotemRoundData = new List<AlignTotemsPuzzle.PiecePositions>();
        puzzle.yellowTotemRoundData = new List<AlignTotemsPuzzle.PiecePositions>();
        puzzle.blackTotemRoundData = new List<AlignTotemsPuzzle.PiecePositions>();
        foreach (int[] r in rounds)
        {
            puzzle.redTotemRoundData.Add(Piece(r[0], r[1]));
            puzzle.greenTotemRoundData.Add(Piece(r[2], r[3]));
            puzzle.yellowTotemRoundData.Add(Piece(r[4], r[5]));
            puzzle.blackTotemRoundData.Add(Piece(r[6], r[7]));
        }
        puzzle.beforePuzzleStart = new UnityEvent();
        puzzle.afterSolvingRoundOne = new UnityEvent();
        puzzle.afterSolvingRoundTwo = new UnityEvent();
        puzzle.afterSolvingFinalRound = new UnityEvent();
        puzzle.beforePuzzleStart.AddListener(() => log.Add("start"));
        puzzle.afterSolvingRoundOne.AddListener(() => log.Add("round one"));
        puzzle.afterSolvingRoundTwo.AddListener(() => log.Add("round two"));
        puzzle.afterSolvingFinalRound.AddListener(() => log.Add("final"));
        go.SetActive(true);
        Host.Frame();
        return puzzle;
    }

    // What the swipe script does: ask for the move, move the totem if accepted, check the board.
    static bool Swipe(AlignTotemsPuzzle puzzle, Transform totem, Vector3 swipe)
    {
        Vector3 to = puzzle.CalcMovePositionForTotem(totem, swipe);
        if (to == Vector3.zero)
            return false;
        totem.position = to;
        puzzle.IsPuzzleSolved();
        return true;
    }

    // The board is laid out (markers on the final tiles at their own height, totems on the
    // start tiles); swipes slide totems into empty neighbours; solving a round fires its event and
    // lays out the next round.
    [Fact]
    public void Puzzle_SwipesSolveRoundAndLayOutTheNext()
    {
        var log = new List<string>();
        AlignTotemsPuzzle puzzle = Puzzle(log,
            new[] { 4, 2, 5, 5, 9, 9, 7, 7 },
            new[] { 1, 3, 4, 4, 6, 6, 8, 8 },
            new[] { 1, 1, 2, 2, 3, 3, 9, 9 });
        Transform red = puzzle.redTotem.totem;
        Assert.Equal(new[] { "start" }, log);
        Assert.Equal(Tile(4), red.position);
        Assert.Equal(new Vector3(Tile(2).x, 0.1f, Tile(2).z), puzzle.redHighlight.marker.position);

        Assert.False(Swipe(puzzle, red, Right));
        Assert.True(Swipe(puzzle, red, Up));
        Assert.True(Swipe(puzzle, red, Right));
        Assert.Equal(new[] { "start", "round one" }, log);
        Assert.Equal(1, puzzle.curRoundID);
        Assert.Equal(Tile(1), red.position);
        Assert.Equal(Tile(8), puzzle.blackTotem.totem.position);
        Assert.Equal(new Vector3(Tile(3).x, 0.1f, Tile(3).z), puzzle.redHighlight.marker.position);
    }

    // Moves: one tile in the swiped direction into an empty tile; edges, occupied tiles and swipes
    // more than 10 degrees off an axis are refused (Vector3.zero) and leave the tile unchanged.
    [Theory]
    [InlineData(5, 0, 6)]
    [InlineData(3, 0, 3)]
    [InlineData(4, 0, 4)] // onto green
    [InlineData(7, 1, 4)]
    [InlineData(2, 1, 2)]
    [InlineData(4, 2, 4)]
    [InlineData(6, 3, 9)]
    [InlineData(8, 3, 8)]
    [InlineData(1, 4, 1)]
    public void Puzzle_MovesOneTileButNotOverEdgesOrOntoTotems(int from, int direction, int to)
    {
        // Red moves; green sits on 5 (on 9 when red starts there); yellow and black are off the
        // board (tile 0). Directions: right, up, left, down, 30 degrees off up.
        Vector3[] swipes = { Right, Up, Left, Down, Quaternion.Euler(0, 0, 30) * Up };
        var log = new List<string>();
        int green = from == 5 ? 9 : 5;
        AlignTotemsPuzzle puzzle = Puzzle(log, new[] { from, 1, green, 1, 0, 1, 0, 1 });
        Vector3 result = puzzle.CalcMovePositionForTotem(puzzle.redTotem.totem, swipes[direction]);
        Assert.Equal(to == from ? Vector3.zero : Tile(to), result);
        Assert.Equal(to, puzzle.redTotem.curPos);
    }

    // Rounds run 0..2: black's tile is not checked; an unsolved board fires nothing; once in the
    // last round, each solved check fires the final event again and the round stays 2.
    [Fact]
    public void Puzzle_RoundsAdvanceToTheLast_WhichRepeats()
    {
        var log = new List<string>();
        int[] solved = { 1, 1, 2, 2, 3, 3, 9, 5 };
        AlignTotemsPuzzle puzzle = Puzzle(log, new[] { 1, 4, 2, 2, 3, 3, 9, 9 }, solved, solved);
        puzzle.IsPuzzleSolved();
        Assert.Equal(new[] { "start" }, log);
        puzzle.SetNewPosForTotem(puzzle.redTotem.totem, 4);
        for (int i = 0; i < 4; i++)
        {
            puzzle.IsPuzzleSolved();
        }
        Assert.Equal(new[] { "start", "round one", "round two", "final", "final" }, log);
        Assert.Equal(2, puzzle.curRoundID);
    }
}
