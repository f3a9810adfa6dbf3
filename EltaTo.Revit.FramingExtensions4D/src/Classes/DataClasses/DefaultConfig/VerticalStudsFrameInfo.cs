using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The vertical studs of a framing configuration: their type, their block, whether studs are
    /// added at all and whether they keep to the grid.
    /// </summary>
    public class VerticalStudsFrameInfo : CommonTypeInfoBase
    {
        public VerticalStudsFrameInfo()
        {
            GroupName = "Vertical Studs";
        }

        public bool AddStuds { get; set; } = true;

        public bool AllignWithGrid { get; set; }

        public CustomConnectionBase Block { get; set; }

        /// <summary>
        /// The stud type for a layer of this width: the type of the configuration, else one of its
        /// family that fits the width.
        /// </summary>
        public FamilySymbol GetDefaultSymbol(Document doc, double currentLayerWidth)
        {
            return GetFramingSymbol(doc, currentLayerWidth);
        }
    }
}
