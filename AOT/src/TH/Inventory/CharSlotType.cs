/*
 * Hand slots as bit flags; both hands together are 3.
 */
using System;

namespace TH.Inventory
{
    [Flags]
    public enum CharSlotType
    {
        leftHand = 1,
        rightHand = 2
    }
}
