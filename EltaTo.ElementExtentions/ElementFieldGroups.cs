using System;

namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// The groups of element information fields a browser shows; Common is always shown. The saved
    /// group "Mechanical" is the MEP group.
    /// </summary>
    [Flags]
    public enum ElementFieldGroups
    {
        None = 0,
        Common = 1,
        Architectural = 2,
        Mechanical = 4,
        MEP = Mechanical,
        Host = 8,
        Costs = 16,
        Assembly = 32
    }
}
