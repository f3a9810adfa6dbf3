using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// What an element belongs to: its type, host, level, phase and room.
    /// </summary>
    public static class ElementRelationsExtensions
    {
        public static Parameter GetParameter(this Element element, BuiltInParameter builtInParameter)
        {
            return element?.get_Parameter(builtInParameter);
        }

        /// <summary>
        /// The element's parameter of that name; null when it has none.
        /// </summary>
        public static Parameter GetParameter(this Element element, string name)
        {
            return element?.LookupParameter(name);
        }

        /// <summary>
        /// The yes/no built-in parameter as a bool; false when the element has none.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullable(this Element element, BuiltInParameter builtInParameter)
        {
            var parameter = element.GetParameter(builtInParameter);
            return parameter != null && parameter.AsInteger() == 1;
        }

        /// <summary>
        /// The element's type; null when it has none.
        /// </summary>
        public static Element GetObjectTypeAsElement(this Element element)
        {
            var typeId = element.GetTypeId();
            return typeId == null || typeId == ElementId.InvalidElementId ? null : element.Document.GetElement(typeId);
        }

        /// <summary>
        /// The host of a hosted family instance; null for any other element.
        /// </summary>
        public static Element GetHostElement(this Element element)
        {
            return (element as FamilyInstance)?.Host;
        }

        public static HostData GetHostData(this Element element)
        {
            return new HostData(element.GetHostElement());
        }

        /// <summary>
        /// The element's location point, or the middle of its location curve; null when it has
        /// neither.
        /// </summary>
        public static XYZ GelLocationMiddlePoint(this Element element)
        {
            if (element.Location is LocationPoint locationPoint)
            {
                return locationPoint.Point;
            }
            if (element.Location is LocationCurve locationCurve && locationCurve.Curve != null)
            {
                return locationCurve.Curve.Evaluate(0.5, true);
            }
            return null;
        }

        /// <summary>
        /// The element's level; an assembly (isAssembly) takes the level of its first member that
        /// has one.
        /// </summary>
        public static Level GetLevel(this Element element, bool isAssembly = false)
        {
            if (isAssembly && element is AssemblyInstance assembly)
            {
                return assembly.GetMemberIds()
                               .Select(id => element.Document.GetElement(id))
                               .Where(e => e != null)
                               .Select(e => e.GetLevel(false))
                               .FirstOrDefault(l => l != null);
            }
            var levelId = element.LevelId;
            if (levelId == null || levelId == ElementId.InvalidElementId)
            {
                return null;
            }
            return element.Document.GetElement(levelId) as Level;
        }

        public static string GetLevelName(this Element element, bool isAssembly)
        {
            return element.GetLevel(isAssembly)?.Name;
        }

        /// <summary>
        /// The phase the element was created in; null when it has none.
        /// </summary>
        public static Phase GetPhase(this Element element)
        {
            return element.Document.GetElement(element.CreatedPhaseId) as Phase;
        }

        /// <summary>
        /// The spaces placed in the document.
        /// </summary>
        public static List<Space> ExtractExistingSpaces(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(Space)).Cast<Space>().ToList();
        }

        /// <summary>
        /// The space of a family instance, or the space at the element's location point.
        /// </summary>
        public static Space GetSpace(this Element element)
        {
            if (element is FamilyInstance familyInstance && familyInstance.Space != null)
            {
                return familyInstance.Space;
            }
            return element.Location is LocationPoint locationPoint ? element.Document.GetSpaceAtPoint(locationPoint.Point) : null;
        }

        /// <summary>
        /// The room of a family instance, or the room at the element's location point, looked for
        /// in the element's document and then in the linked documents.
        /// </summary>
        public static Room GetRoom(this Element element, List<Document> linkedDocuments)
        {
            if (element is FamilyInstance familyInstance && familyInstance.Room != null)
            {
                return familyInstance.Room;
            }
            if (!(element.Location is LocationPoint locationPoint))
            {
                return null;
            }
            var room = element.Document.GetRoomAtPoint(locationPoint.Point);
            if (room == null && linkedDocuments != null)
            {
                room = linkedDocuments.Select(d => d.GetRoomAtPoint(locationPoint.Point)).FirstOrDefault(r => r != null);
            }
            return room;
        }
    }
}
