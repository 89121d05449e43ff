// Stand-in for the "Line Wave" asset (an animated LineRenderer). Nothing is drawn: UpdateLine only
// counts its calls for the host.
using UnityEngine;

public class LineWave : MonoBehaviour
{
    /// <summary>Host: how many times the line was rebuilt.</summary>
    public int updates { get; private set; }

    public void UpdateLine() { updates++; }
}
