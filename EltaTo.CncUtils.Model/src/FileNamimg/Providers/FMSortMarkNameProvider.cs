/*
 * A name choice that returns an element's FM sort mark through
 * CNCElementCollection.Get_FMSortMark. Its Guid is FileNaming's default postfix Guid.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions.StorageClasses.CNC;

namespace EltaTo.CncUtils.Model.FileNamimg.Providers
{
    public class FMSortMarkNameProvider : INameProvider<Element>
    {
        public string Provide(Element item)
        {
            return CNCElementCollection.Get_FMSortMark(item);
        }

        public string Name { get; set; } = "FM SortMark";
        public string Guid { get; set; } = "C43DA3CA-2A14-40D8-B0CD-F1F3D6CD68E4";

      
    }
}
