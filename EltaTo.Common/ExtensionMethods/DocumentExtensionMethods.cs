using Autodesk.Revit.DB;

namespace EltaTo.Common.ExtensionMethods
{
    public static class DocumentExtensionMethods
    {
        /// <summary>
        /// The material of the face; null when it has none.
        /// </summary>
        public static Material GetFaceMaterial(this Document doc, Face f)
        {
            return doc.GetElement(f.MaterialElementId) as Material;
        }
    }
}
