/*
 * Saved item state that adds nothing to SchematicsProgress, so it keeps the same level, equipped
 * flag and missions left before repair.
 */
using System;

[Serializable]
public class SwordProgress : SchematicsProgress
{
}
