/*
 * Holds four minimum stat values for a bow, built through the Create helper.
 */
using System;

[System.Serializable]
public class RequiredStats
{
    public int minStrength;
    public int minFocus;
    public int minVelocity;
    public int minAgility;

    /// <summary>
    /// Ignores the object it is called on and returns a new one; the arguments go in the order
    /// strength, focus, velocity, agility.
    /// </summary>
    public RequiredStats Create(int _minStrength,int _minFocus, int _minVelocity, int _minAgility){
        return new RequiredStats {
            minStrength = _minStrength,
            minFocus = _minFocus,
            minVelocity = _minVelocity,
            minAgility = _minAgility
        };

    }
}
