using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    /// <summary>
    /// Groups of additional horizontal elements of a frame.
    /// </summary>
    public class AdditionalHorizontalGroupUpdater
    {
        /// <summary>
        /// The main element of the group the element belongs to: the one with the lowest number in
        /// the group; the element itself when it has no group or is alone in it.
        /// </summary>
        public static AdditionalElementCreateData GetMainGroupElementAdditionHorizontal(AdditionalElementCreateData hor, TotalFrame frame)
        {
            if (string.IsNullOrWhiteSpace(hor?.GroupUid) || frame?.AdditionalElementsManager == null)
            {
                return hor;
            }

            var finded = frame.AdditionalElementsManager.GetAllHorizontal().FindAll(x => x?.GroupUid == hor.GroupUid);
            if (finded.Count > 1)
            {
                var minNumber = finded.Min(x => x.NumberInGroup);
                return finded.Find(x => x.NumberInGroup == minNumber);
            }

            return hor;
        }
    }
}
