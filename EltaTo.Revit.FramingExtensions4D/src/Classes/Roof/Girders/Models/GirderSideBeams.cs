/*
 * Holds the two side beam groups, From and To, of a girder.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models
{
    public class GirderSideBeams
    {
        public GirderSideBeam FromBeam { get; set; }
        public GirderSideBeam ToBeam { get; set; }
    }
}
