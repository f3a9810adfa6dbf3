// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Level, a level.
namespace Autodesk.Revit.DB
{
    public class Level : DatumPlane
    {
        public Level(Document document)
            : base(document)
        {
        }

        public double Elevation { get; set; }

        /// <summary>
        /// Always equal to Elevation here; Revit measures it from the project base point, so the
        /// two can differ.
        /// </summary>
        public double ProjectElevation => Elevation;

        public static Level Create(Document document, double elevation) =>
            new Level(document) { Elevation = elevation, Category = Category.GetCategory(document, BuiltInCategory.OST_Levels) };
    }
}
