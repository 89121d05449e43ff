/*
 * Bow schematics over BowLevelData levels, adding no fields of their own.
 */
using System;

[Serializable]
public class BowSchematics : Schematics<BowLevelData>
{
}
