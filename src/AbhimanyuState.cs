/*
 * Empty State subclass giving the hero's states their own type.
 */
using BrileRex;
using UnityEngine;

public class AbhimanyuState : State {}
