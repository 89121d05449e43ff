/*
 * Idle payload state that adds nothing to PLState.
 */
using UnityEngine;

public class PLIdle : PLState
{
}
