// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.WallType, a wall type.
namespace Autodesk.Revit.DB
{
    public class WallType : HostObjAttributes
    {
        public WallType(Document document)
            : base(document)
        {
        }

        public WallKind Kind { get; set; } = WallKind.Basic;

        public WallFunction Function { get; set; } = WallFunction.Exterior;

        /// <summary>
        /// The setter is a stub fallback; the host's Width is read-only.
        /// </summary>
        public double Width
        {
            get => GetCompoundStructure()?.GetWidth() ?? _width;
            set => _width = value;
        }

        private double _width;
    }
}
