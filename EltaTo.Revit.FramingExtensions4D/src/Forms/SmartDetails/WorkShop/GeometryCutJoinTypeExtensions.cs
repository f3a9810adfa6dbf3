/*
 * Splits a cut-and-join choice into its two parts: CutAndJoin needs both, Cut or Join needs only
 * its own, and any other value needs neither.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class GeometryCutJoinTypeExtensions
    {
        public static bool NeedsCut(this GeometryCutJoinType type)
        {
            return type == GeometryCutJoinType.Cut || type == GeometryCutJoinType.CutAndJoin;
        }

        public static bool NeedsJoin(this GeometryCutJoinType type)
        {
            return type == GeometryCutJoinType.Join || type == GeometryCutJoinType.CutAndJoin;
        }
    }
}
