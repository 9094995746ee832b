/*
 * Pairs a level number with an int list, which defaults to null.
 */
using System.Collections.Generic;

public struct SuitableBoostData
{
    public int Level;
    public List<int> SuitableList;
}
