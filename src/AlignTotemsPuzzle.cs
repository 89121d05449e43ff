/*
 * Runs a sliding-totem puzzle on a 3x3 board whose tiles are a 1-based list of transforms,
 * numbered row by row, so UP subtracts 3 and RIGHT adds 1. Start and each solved round place the
 * three coloured highlight markers on their target tiles and teleport all four totems to their
 * start tiles, using per-round data lists indexed by curRoundID. CalcMovePositionForTotem turns a
 * velocity into a single grid step. It refuses edges and occupied tiles, records the new tile and
 * returns that tile's world position, without moving the totem's transform. IsPuzzleSolved checks
 * only the red, green and yellow totems against their targets, fires the matching round event and
 * advances through rounds 0 to 2. The black totem only blocks tiles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AlignTotemsPuzzle : MonoBehaviour
{
    [SerializeField]
    private Vector2 angleRange = new Vector2(-10, 10);

    // enum for feedback from direction vector
    private enum Direction
    {
        UP,
        DOWN,
        RIGHT,
        LEFT,
        NONE
    }
    /// <summary>
    /// Highlight showing a totem's target tile; curPos is the 1-based tile it was last placed on.
    /// </summary>
    [System.Serializable]
    public struct Markers
    {
        public Transform marker;
        [HideInInspector]
        public int curPos;

        /// <summary>
        /// pos is 1-based, so pos 1 uses board[0]. A value of 0 or above board.Count is ignored,
        /// leaving both the marker and curPos unchanged. The marker keeps its own y, so only its
        /// horizontal placement follows the tile.
        /// </summary>
        public void SetLocation(int pos, List<Transform> board)
        {
            if(pos > 0 && pos <= board.Count)
            {
                Vector3 newPos = board[pos - 1].position;
                newPos.y = marker.position.y;
                marker.position = newPos;
                curPos = pos;
            }
        }

        public void TurnMarkerOff()
        {
            marker.gameObject.SetActive(false);
        }

        public void TurnMarkerOn()
        {
            marker.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// A board piece plus the 1-based tile it occupies. The default curPos of 0 matches no tile, so
    /// a totem that has not been placed blocks nothing.
    /// </summary>
    [System.Serializable]
    public struct Totems
    {
        public Transform totem;
        [HideInInspector]
        public int curPos;

        /// <summary>
        /// Unlike a marker, the totem takes the tile's full position, height included. Out-of-range
        /// values are ignored and curPos keeps its previous tile.
        /// </summary>
        public void SetInitTotemPos(int newPos, List<Transform> board)
        {
            if (newPos > 0 && newPos <= board.Count)
            {
                totem.position = board[newPos - 1].position;
                curPos = newPos;
            }
        }

        public void UpdateTotemPos(int newPos)
        {
            curPos = newPos;
        }
    }
    /// <summary>
    /// One round's setup for one totem: its 1-based start tile and target tile.
    /// </summary>
    [System.Serializable]
    public struct PiecePositions
    {
        public string name;
        public int startPosForTotem;
        public int finalPosForTotem;
    }

    [Header("=== Info for Board and other Pieces ===")]
    public List<Transform> boardPos;
    public Markers redHighlight;
    public Markers greenHighlight;
    public Markers yellowHighlight;

    [Header("=== Info about Totems on the Board ===")]
    public Totems redTotem;
    public Totems greenTotem;
    public Totems yellowTotem;
    public Totems blackTotem;

    [Header("=== Info for positions of Totems and Markers ===")]
    public List<PiecePositions> redTotemRoundData;
    public List<PiecePositions> greenTotemRoundData;
    public List<PiecePositions> yellowTotemRoundData;
    public List<PiecePositions> blackTotemRoundData;

    [HideInInspector]
    public int curRoundID = 0;

    public UnityEvent beforePuzzleStart;
    public UnityEvent afterSolvingRoundOne;
    public UnityEvent afterSolvingRoundTwo;
    public UnityEvent afterSolvingFinalRound;

    /// <summary>
    /// Result of the latest direction test in CalcMovePositionForTotem, reset to NONE at the start
    /// of each call.
    /// </summary>
    private Direction dirToMove;


    void Start()
    {
        // The start event is invoked before the round 0 layout is applied to markers and totems.
        curRoundID = 0;
        beforePuzzleStart.Invoke();
        SetMarkerPositions(curRoundID);
        SetTotemPositions(curRoundID);
    }

    void Update()
    {
    }

    /// <summary>
    /// Reads the entries for curRoundID; only the three coloured totems have a marker.
    /// </summary>
    public void SetMarkerPositions(int roundID)
    {
        redHighlight.SetLocation(redTotemRoundData[curRoundID].finalPosForTotem, boardPos);
        greenHighlight.SetLocation(greenTotemRoundData[curRoundID].finalPosForTotem, boardPos);
        yellowHighlight.SetLocation(yellowTotemRoundData[curRoundID].finalPosForTotem, boardPos);
    }

    /// <summary>
    /// Moves all four totems, black included, to the start tiles of round curRoundID.
    /// </summary>
    public void SetTotemPositions(int roundID)
    {
        redTotem.SetInitTotemPos(redTotemRoundData[curRoundID].startPosForTotem, boardPos);
        greenTotem.SetInitTotemPos(greenTotemRoundData[curRoundID].startPosForTotem, boardPos);
        yellowTotem.SetInitTotemPos(yellowTotemRoundData[curRoundID].startPosForTotem, boardPos);
        blackTotem.SetInitTotemPos(blackTotemRoundData[curRoundID].startPosForTotem, boardPos);
    }

    /// <summary>
    /// A tile counts as occupied when any of the four totems, black included, records it as curPos.
    /// </summary>
    private bool IsPositionEmpty(int pos)
    {
        bool isEmpty = true;

        if(redTotem.curPos == pos || greenTotem.curPos == pos || yellowTotem.curPos == pos || blackTotem.curPos == pos)
        {
            isEmpty = false;
        }

        return isEmpty;
    }

    /// <summary>
    /// Returns a copy of the matching struct, so changes to the result do not reach the field. Any
    /// transform other than the red, green or yellow totem yields the black totem's data.
    /// </summary>
    private Totems GetTotemData(Transform t)
    {
        if(redTotem.totem == t)
        {
            return redTotem;
        }
        else if (greenTotem.totem == t)
        {
            return greenTotem;
        }
        else if (yellowTotem.totem == t)
        {
            return yellowTotem;
        }
        else
        {
            return blackTotem;
        }
    }

    /// <summary>
    /// Example: a totem on tile 5 with vel along its own up axis gives angleToUp 0 and the other
    /// angles 90 or 180, so UP wins. Tile 2 is then checked, and if free its world position is
    /// returned and curPos becomes 2. The method returns Vector3.zero when no move is made.
    /// </summary>
    public Vector3 CalcMovePositionForTotem(Transform t, Vector3 vel)
    {
        Totems totemInfo = GetTotemData(t);

        Vector3 newPos = Vector3.zero;

        // All four axes come from the totem's own rotation. LEFT is measured against +right and
        // RIGHT against -right.
        float angleToDown = Vector3.Angle(vel, -t.up);
        float angleToUp = Vector3.Angle(vel, t.up);
        float angleToLeft = Vector3.Angle(vel, t.right);
        float angleToRight = Vector3.Angle(vel, -t.right);


        dirToMove = Direction.NONE;
        // A direction is taken only when its angle is strictly smaller than the other three and
        // lies inside angleRange. At most one branch can pass, and an exact tie leaves NONE.
        if(angleToUp < angleToDown && angleToUp < angleToLeft && angleToUp < angleToRight && angleRange.x <= angleToUp && angleToUp <= angleRange.y)
        {
            dirToMove = Direction.UP;
        }
        if (angleToDown < angleToUp && angleToDown < angleToLeft && angleToDown < angleToRight && angleRange.x <= angleToDown && angleToDown <= angleRange.y)
        {
            dirToMove = Direction.DOWN;
        }
        if (angleToLeft < angleToDown && angleToLeft < angleToUp && angleToLeft < angleToRight && angleRange.x <= angleToLeft && angleToLeft <= angleRange.y)
        {
            dirToMove = Direction.LEFT;
        }
        if (angleToRight < angleToDown && angleToRight < angleToUp && angleToRight < angleToLeft && angleRange.x <= angleToRight && angleToRight <= angleRange.y)
        {
            dirToMove = Direction.RIGHT;
        }

        // 0 means no direction and GetNewPositionInDirection returns -1 at an edge; both values
        // fail the 1..9 check below.
        int newIndex = 0;
        if(dirToMove != Direction.NONE)
        {
            newIndex = GetNewPositionInDirection(dirToMove, totemInfo.curPos);
        }

        if(1 <= newIndex && newIndex <= 9)
        {
            if(IsPositionEmpty(newIndex))
            {
                // The world position is read before curPos is updated. After the update the moving
                // totem would occupy the target index, and GetPositionOnTileIndex returns zero for
                // any tile a totem records.
                newPos = GetPositionOnTileIndex(newIndex);
                SetNewPosForTotem(t, newIndex);
            }
        }

        return newPos;
    }

    /// <summary>
    /// Writes straight to the fields because the structs are value types; a transform matching none
    /// of the four changes nothing.
    /// </summary>
    public void SetNewPosForTotem(Transform totem, int newPos)
    {
        if(redTotem.totem == totem)
        {
            redTotem.curPos = newPos;
        }

        if (greenTotem.totem == totem)
        {
            greenTotem.curPos = newPos;
        }

        if (yellowTotem.totem == totem)
        {
            yellowTotem.curPos = newPos;
        }

        if (blackTotem.totem == totem)
        {
            blackTotem.curPos = newPos;
        }
    }

    /// <summary>
    /// Rows are 1-3, 4-6 and 7-9. RIGHT is allowed outside column 3, LEFT outside column 1, UP
    /// outside the top row and DOWN outside the bottom row. Example: from 4, LEFT gives -1 while UP
    /// gives 1. NONE also yields -1.
    /// </summary>
    private int GetNewPositionInDirection(Direction dir, int curPos)
    {
        int newPos = -1;

        switch (dir)
        {
            case Direction.RIGHT:
                if (curPos == 1 || curPos == 2 || curPos == 4 || curPos == 5 || curPos == 7 || curPos == 8)
                {
                    newPos = curPos + 1;
                }
                break;
            case Direction.LEFT:
                if (curPos == 3 || curPos == 2 || curPos == 6 || curPos == 5 || curPos == 9 || curPos == 8)
                {
                    newPos = curPos - 1;
                }
                break;
            case Direction.UP:
                if (curPos == 4 || curPos == 5 || curPos == 6 || curPos == 7 || curPos == 8 || curPos == 9)
                {
                    newPos = curPos - 3;
                }
                break;
            case Direction.DOWN:
                if (curPos == 1 || curPos == 2 || curPos == 3 || curPos == 4 || curPos == 5 || curPos == 6)
                {
                    newPos = curPos + 3;
                }
                break;
        }

        return newPos;
    }

    /// <summary>
    /// Returns the tile's world position, or Vector3.zero when a totem already records that tile or
    /// the index is outside 1..boardPos.Count.
    /// </summary>
    private Vector3 GetPositionOnTileIndex(int index)
    {
        Vector3 newPos = Vector3.zero;

        if(index != redTotem.curPos && index != greenTotem.curPos && index != yellowTotem.curPos && index != blackTotem.curPos)
        {
            for (int i = 0; i < boardPos.Count; i++)
            {
                if (i == index - 1)
                {
                    newPos = boardPos[i].position;
                    break;
                }
            }
        }

        return newPos;
    }
	
    /// <summary>
    /// Only red, green and yellow must sit on their targets. Example: in round 0 with all three in
    /// place, afterSolvingRoundOne fires, curRoundID becomes 1 and the round 1 markers and totems
    /// are placed. In round 2 nothing advances, so another call with the pieces still in place
    /// invokes afterSolvingFinalRound again.
    /// </summary>
    public void IsPuzzleSolved()
    {
        bool isSolved = false;
        if(redTotem.curPos == redTotemRoundData[curRoundID].finalPosForTotem)
        {
            if (greenTotem.curPos == greenTotemRoundData[curRoundID].finalPosForTotem)
            {
                if (yellowTotem.curPos == yellowTotemRoundData[curRoundID].finalPosForTotem)
                {
                    isSolved = true;
                }
            }
        }

        if (isSolved)
        {
            if (curRoundID == 0)
            {
                afterSolvingRoundOne.Invoke();
            }
            else if (curRoundID == 1)
            {
                afterSolvingRoundTwo.Invoke();
            }
            else if (curRoundID == 2)
            {
                afterSolvingFinalRound.Invoke();
            }

            // The events run before the board is reset, so listeners still see the solved layout
            // and the old curRoundID.
            if(curRoundID < 2)
            {
                curRoundID++;
                SetMarkerPositions(curRoundID);
                SetTotemPositions(curRoundID);
            }
        }
    }

    /// <summary>
    /// Passes each totem that carries an Enemy component to SpawnManager.Instance.RegisterEnemyEx;
    /// totems without one are skipped.
    /// </summary>
    public void SetTotemsAsTargetable()
    {
        Enemy enemy = redTotem.totem.GetComponent<Enemy>();
        if(enemy != null)
        {
            SpawnManager.Instance.RegisterEnemyEx(enemy);
        }

        enemy = greenTotem.totem.GetComponent<Enemy>();
        if (enemy != null)
        {
            SpawnManager.Instance.RegisterEnemyEx(enemy);
        }

        enemy = yellowTotem.totem.GetComponent<Enemy>();
        if (enemy != null)
        {
            SpawnManager.Instance.RegisterEnemyEx(enemy);
        }

        enemy = blackTotem.totem.GetComponent<Enemy>();
        if (enemy != null)
        {
            SpawnManager.Instance.RegisterEnemyEx(enemy);
        }
    }

    /// <summary>
    /// Mirrors SetTotemsAsTargetable, passing the same components to UnregisterEnemyEx instead.
    /// </summary>
    public void SetTotemsUntargetable()
    {
        Enemy enemy = redTotem.totem.GetComponent<Enemy>();
        if (enemy != null)
        {
            SpawnManager.Instance.UnregisterEnemyEx(enemy);
        }

        enemy = greenTotem.totem.GetComponent<Enemy>();
        if (enemy != null)
        {
            SpawnManager.Instance.UnregisterEnemyEx(enemy);
        }

        enemy = yellowTotem.totem.GetComponent<Enemy>();
        if (enemy != null)
        {
            SpawnManager.Instance.UnregisterEnemyEx(enemy);
        }

        enemy = blackTotem.totem.GetComponent<Enemy>();
        if (enemy != null)
        {
            SpawnManager.Instance.UnregisterEnemyEx(enemy);
        }
    }
}
