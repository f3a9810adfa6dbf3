/*
 * Component identifier used to find this software in the package and for the licence check.
 */
namespace EltaTo.RoofSplit
{
    class CurrentComponentId
    {
        public static string Id = "B65";
    }
}
