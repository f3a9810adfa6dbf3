/*
 * Holds the state shared by measurements: the dimension line, the references to dimension,
 * duplicate references keyed by text, a direction and a category that marks sloped framing. The
 * constructor creates empty reference collections and a zero Direction, so derived constructors
 * can use them right away.
 */
using System.Collections.Generic;

using EltaTo.Geometry.Extensions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure 
{     
    public class MeasurementBase
    { 
        public XYZ RealMeasurementDirectionInSlopedStrFraming { get; set; } 
        public XYZ PerpendicularToRealMeasurementDirectionInSlopedStrFraming { get; set; } 
        public bool FlipDimension { get; set; } 
         
        public virtual Line MeasureLine { get; set; } 
        public virtual ReferenceArray References { get; set; } 
 
        public virtual Dictionary<string, Reference> DuplicateReferences { get; set; } 
 
        public virtual XYZ Direction { get; set; } 
        public MeasurementCategory MeasurementCategoryType { get; set; } 
        public string Tag { get; set; } 
         
        public MeasurementBase() 
        {             
            Initialize(); 
        } 
 
        private void Initialize() 
        { 
            References = new ReferenceArray();  
            DuplicateReferences = new Dictionary<string, Reference>(); 
            Direction = XYZ.Zero; 
        } 
         
        public virtual void MoveTo(XYZ point) 
        { 
            // Requires MeasureLine to be set; the line returned by MoveTo replaces it.
            MeasureLine = MeasureLine.MoveTo(point); 
        } 
         
        public bool IsSlopedStrFraming() 
        { 
            // True only for the Sloped category.
            return MeasurementCategoryType == MeasurementCategory.Sloped; 
        } 
    } 
}
