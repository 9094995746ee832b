/*
 * Declares an empty class. The alias makes Random mean UnityEngine.Random within this file.
 */
using Random = UnityEngine.Random;

public class CurveBezie
{
}
