using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.ElementUtils.CreateElementUtils
{
    /// <summary>
    /// Places family instances, activating the symbol first when it is not active yet.
    /// </summary>
    public static class CreateFamilyInstanceUtils
    {
        /// <summary>
        /// A curve-driven instance (a beam or brace) along the curve on the level.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document doc, Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            Activate(symbol);
            return doc.Create.NewFamilyInstance(curve, symbol, level, structuralType);
        }

        /// <summary>
        /// A curve-based instance hosted on the face of the reference, along the line.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document doc, Reference reference, Line line, FamilySymbol symbol)
        {
            Activate(symbol);
            return doc.Create.NewFamilyInstance(reference, line, symbol);
        }

        /// <summary>
        /// A face-hosted instance on the face at the point, its reference direction given (a zero
        /// direction lets the face choose).
        /// </summary>
        public static FamilyInstance NewFamilyInstance(this Document doc, Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            Activate(symbol);
            return doc.Create.NewFamilyInstance(face, location, referenceDirection, symbol);
        }

        private static void Activate(FamilySymbol symbol)
        {
            if (symbol != null && !symbol.IsActive)
            {
                symbol.Activate();
            }
        }
    }
}
