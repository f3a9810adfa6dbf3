/*
 * Filters EndConnections values on the rule's DetailSettings.ShowLaterVersion flag. With the flag
 * set, a fixed list of eight values passes; otherwise only None and TB pass.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class ElementConnectionEnumUtils
    {
        public static bool IsConnectionAllowed(EndConnections endConnectionEnum, SDRule rule)
        {
            if (rule.DetailSettings.ShowLaterVersion)
            {
                switch (endConnectionEnum)
                {
                    case EndConnections.Free:
                    case EndConnections.T:
                    case EndConnections.TB:
                    case EndConnections.V:
                    case EndConnections.LI:

                    case EndConnections.LBI:
                    case EndConnections.LO:
                    case EndConnections.LBO:
                        return true;
                }

                return false;
            }

            // TB is the only value accepted in both modes. None passes only when ShowLaterVersion
            // is false.
            return endConnectionEnum == EndConnections.None || endConnectionEnum == EndConnections.TB;
        }
    }
}
