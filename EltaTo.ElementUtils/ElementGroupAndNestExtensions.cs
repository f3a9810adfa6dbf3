using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class ElementGroupAndNestExtensions
    {
        /// <summary>
        /// The id of the group the element belongs to; InvalidElementId when it is in none.
        /// </summary>
        public static ElementId GetGroupID(this Element element)
        {
            return element.GroupId ?? ElementId.InvalidElementId;
        }

        /// <summary>
        /// How deep the instance sits in nested families: 0 for an element that is nested in none.
        /// </summary>
        public static int GetNestLevel(this Element element)
        {
            int level = 0;
            var current = element as FamilyInstance;
            while (current?.SuperComponent != null)
            {
                level++;
                current = current.SuperComponent as FamilyInstance;
            }
            return level;
        }
    }
}
