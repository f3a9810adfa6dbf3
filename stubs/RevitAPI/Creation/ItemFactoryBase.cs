// Stand-in for the host API (RevitAPI): Autodesk.Revit.Creation.ItemFactoryBase, creation methods shared by projects and families.
namespace Autodesk.Revit.Creation
{
    public class ItemFactoryBase
    {
        internal ItemFactoryBase(Autodesk.Revit.DB.Document document)
        {
            Owner = document;
        }

        /// <summary>The document the created elements go into.</summary>
        internal Autodesk.Revit.DB.Document Owner { get; }

        /// <summary>A model line or arc along the curve, drawn on the sketch plane.</summary>
        public Autodesk.Revit.DB.ModelCurve NewModelCurve(Autodesk.Revit.DB.Curve geometryCurve, Autodesk.Revit.DB.SketchPlane sketchPlane) =>
            new Autodesk.Revit.DB.ModelCurve(Owner)
            {
                GeometryCurve = geometryCurve,
                SketchPlane = sketchPlane,
                Category = Autodesk.Revit.DB.Category.GetCategory(Owner, Autodesk.Revit.DB.BuiltInCategory.OST_Lines),
            };
    }
}
