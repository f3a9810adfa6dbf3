// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.StructuralFramingUtils, whether a framing
// member's ends join the members they touch.
namespace Autodesk.Revit.DB.Structure
{
    public static class StructuralFramingUtils
    {
        public static bool IsJoinAllowedAtEnd(FamilyInstance familyInstance, int end) =>
            familyInstance.JoinAllowedAtEnds[CheckEnd(end)];

        public static void AllowJoinAtEnd(FamilyInstance familyInstance, int end) =>
            familyInstance.JoinAllowedAtEnds[CheckEnd(end)] = true;

        /// <summary>
        /// Any instance is accepted here; the host throws ArgumentException unless it is structural
        /// framing.
        /// </summary>
        public static void DisallowJoinAtEnd(FamilyInstance familyInstance, int end) =>
            familyInstance.JoinAllowedAtEnds[CheckEnd(end)] = false;

        private static int CheckEnd(int end)
        {
            if (end != 0 && end != 1)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(nameof(end));
            }

            return end;
        }
    }
}
