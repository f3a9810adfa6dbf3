using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes.ByUsage
{
    /// <summary>
    /// Tests that narrow the member types offered to those whose usage fits the member.
    /// </summary>
    public static class FilterByUsage
    {
        /// <summary>
        /// Types used as plates (plates, braces, bridging, rim joists, girders, boards).
        /// </summary>
        public static readonly Predicate<Element> OnlyPlate = BeamAutoParameterFiller.IsPlateByContains;

        /// <summary>
        /// Types used as studs (studs, joists other than rim joists, columns, posts).
        /// </summary>
        public static readonly Predicate<Element> OnlyStud = BeamAutoParameterFiller.IsStudByContains;
    }
}
