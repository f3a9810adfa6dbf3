/*
 * Copies the mark settings of one stud type onto another inside a MarkConfig, by finding the entry
 * for each type in StudsMarkParameters.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Utilities;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark
{
    public static class FloorMarkConfigValidator
    {
        private static void CopyValuesFromTo(StudType from, StudType to, MarkConfig config)
        {
            try
            {
                // If either stud type has no entry, First throws, and the empty catch returns with
                // the config unchanged.
                var fromOnly = config.StudsMarkParameters
                                    .First(x => x.StudsType == from);
                if (fromOnly != null)
                {
                    var toOnly = config.StudsMarkParameters
                                        .First(x => x.StudsType == to);

                    if (toOnly != null)
                    {
                        fromOnly.CopyValuesTo(toOnly);
                    }
                }
            }
            catch { }
        }
    }
}
