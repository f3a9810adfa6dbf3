/*
 * Holds two build-in-place flags for a join item and writes them onto a Revit element as two
 * global parameters through FramingParameterUtils.SetParameterValue.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class BuildInPlaceData
    {
        public bool BuildInPlace { get; set; }


        public bool LinkToConnectedWall { get; set; }

        public BuildInPlaceData()
        {
        }

        /// <summary>
        /// Writes the current property values as they stand, so set both flags before calling this.
        /// </summary>
        public void SetTo(Element element)
        {
            FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.BUILD_IN_PLACE, BuildInPlace);
            FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.LINK_TO_WALL, LinkToConnectedWall);
        }

    }
}
