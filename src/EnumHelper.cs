/*
 * Declares three serializable enums for side, line and group kinds; each member's integer value is
 * its position, starting at zero.
 */
using System;

using UnityEngine;

[Serializable]
public enum SideType
{
    Ground,
    MapObjGround,
    River,
    Road,
    Train,
    Highway,
}

[Serializable]
public enum LineType
{
    /// <summary>
    /// Building is value zero, so default(LineType) is Building, not None.
    /// </summary>
    Building,
    Road,
    Signal,
    Train,
    None,
    Cliff,
    River,
    Billiards,
    TrainBilliards,
    ThreeLine,
    Horizontal,
    Tutorial_start,
    Tutorial_end,
    Bridge,
    RoundAbout,
    Highway
}

[Serializable]
public enum GroupType
{
    Skin,
    Skin2
}
