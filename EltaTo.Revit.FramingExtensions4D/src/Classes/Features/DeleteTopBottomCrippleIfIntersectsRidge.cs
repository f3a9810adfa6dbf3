using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Features
{
    /// <summary>
    /// Takes out the top and bottom cripples of openings that a ridge member runs into: the ridge
    /// stands where they would.
    /// </summary>
    public class DeleteTopBottomCrippleIfIntersectsRidge
    {
        public void Delete(FamilyInstance ridgeBeam)
        {
            Delete(new List<FamilyInstance> { ridgeBeam });
        }

        /// <summary>
        /// Deletes each top or bottom cripple of the ridges' frames that one of the ridges
        /// intersects.
        /// </summary>
        public void Delete(List<FamilyInstance> ridgeBeams)
        {
            DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements.DeleteIntersectedMembers(ridgeBeams,
                new List<StudType> { StudType.TopCrippleStud, StudType.BottomCripleStud });
        }
    }
}
