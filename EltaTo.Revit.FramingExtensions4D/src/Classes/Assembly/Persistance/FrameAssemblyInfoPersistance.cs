using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Persistance
{
    /// <summary>
    /// The framing assembly information kept on an element, in the assembly information the
    /// element stores.
    /// </summary>
    public static class FrameAssemblyInfoPersistance
    {
        public const string FieldName = "FrameAssemblyInfo";

        /// <summary>
        /// The framing assembly information stored on the element; null when it holds none.
        /// </summary>
        public static FrameAssemblyInfo Get(this Element element)
        {
            return AssemblyInfo.Get<FrameAssemblyInfo>(element, FieldName);
        }

        /// <summary>
        /// Stores the framing assembly information on the element, beside the other assembly
        /// information it keeps.
        /// </summary>
        public static void Persist(this Element element, FrameAssemblyInfo info)
        {
            AssemblyInfo.Persist(element, info, FieldName);
        }

        /// <summary>
        /// True when the element stores assembly information.
        /// </summary>
        public static bool HasExtendedData(this Element element)
        {
            return AssemblyInfo.HasExtendedData(element);
        }
    }
}
