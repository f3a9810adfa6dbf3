using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;

namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// What the lists and tables of elements show about one element: the element itself and the
    /// values read from it (and from its type, host, room, space, system, assembly and group) when
    /// the info was built. The captions of the bid grouping columns name these values.
    /// </summary>
    public class ElementInfoCS
    {
        public Element Element { get; set; }

        /// <summary>
        /// A row whose element comes from a linked document can't be changed.
        /// </summary>
        public bool ReadOnly { get; set; }

        public long Id { get; set; }
        public string Type { get; set; }
        public string Document { get; set; }
        public string Category { get; set; }
        public string Phase { get; set; }
        public string Mark { get; set; }
        public string Family { get; set; }
        public string TypeMark { get; set; }
        public string Level { get; set; }

        public Room Room { get; set; }
        public string Department { get; set; }
        public string RoomName { get; set; }
        public string RoomNumber { get; set; }
        public string Functionality { get; set; }

        public string HostCategory { get; set; }
        public string HostFamily { get; set; }
        public string HostType { get; set; }
        public string HostMark { get; set; }
        public string HostTypeMark { get; set; }
        public string HostTypeKeyNote { get; set; }
        public string HostComments { get; set; }
        public string HostID { get; set; }
        public string HostTypeDescription { get; set; }
        public string HostTypeFireRating { get; set; }
        public string HostTypeAssemblyCode { get; set; }
        public string HostTypeAssemblyDescription { get; set; }
        public string HostTypeManufacturer { get; set; }

        public string SystemName { get; set; }
        public string SystemType { get; set; }
        public Space Space { get; set; }
        public string SpaceName { get; set; }
        public string SpaceNumber { get; set; }
        public string ZoneName { get; set; }

        public string AssemblyCategory { get; set; }
        public string AssemblyID { get; set; }
        public string AssemblyMark { get; set; }
        public string AssemblyFamily { get; set; }
        public string AssemblyType { get; set; }

        public string GroupID { get; set; }
        public string GroupName { get; set; }

        public string BID_Keynote { get; set; }
        public string BID_Phase { get; set; }

        /// <summary>
        /// Tells apart the same element read from two documents (a host and its link).
        /// </summary>
        public string UniqueIdAndDocumentName => Element?.UniqueId + Document;

        /// <summary>
        /// Elements that share this key share their family, type, category and document.
        /// </summary>
        public string FamilyAndTypeAndCategoryAndDocument => Family + Type + Category + Document;

        public ElementInfoCS()
        {
        }

        /// <summary>
        /// Reads the element's values; with readHostData the host's values too.
        /// </summary>
        public ElementInfoCS(Element element, bool readHostData)
        {
            Element = element;
            if (element == null)
                return;

            var doc = element.Document;
            Id = element.Id.Value;
            ReadOnly = doc != null && doc.IsLinked;
            Document = doc?.Title;
            Category = element.Category?.Name;
            Mark = ParameterText(element, BuiltInParameter.ALL_MODEL_MARK);
            Phase = ParameterText(element, BuiltInParameter.ELEM_PARTITION_PARAM);

            var type = TypeOf(element);
            Type = type?.Name ?? (element is ElementType ? element.Name : null);
            Family = (type ?? element as ElementType)?.FamilyName;
            TypeMark = ParameterText(type ?? element, BuiltInParameter.ALL_MODEL_TYPE_MARK);
            if (doc != null && element.LevelId != ElementId.InvalidElementId)
                Level = doc.GetElement(element.LevelId)?.Name;
            if (string.IsNullOrEmpty(Level))
                Level = ParameterText(element, BuiltInParameter.SCHEDULE_LEVEL_PARAM);

            if (element is FamilyInstance instance)
            {
                Room = instance.Room;
                Space = instance.Space;
                if (readHostData)
                    ReadHost(instance.Host);
            }
            // With the flag set, an element not in a space by itself gets the space at its location point.
            if (Space == null && readHostData && doc != null && element.Location is LocationPoint locationPoint)
                Space = doc.GetSpaceAtPoint(locationPoint.Point);
            if (Room != null)
            {
                RoomName = ParameterText(Room, BuiltInParameter.ROOM_NAME) ?? Room.Name;
                RoomNumber = ParameterText(Room, BuiltInParameter.ROOM_NUMBER);
                Department = ParameterText(Room, BuiltInParameter.ROOM_DEPARTMENT);
            }
            if (Space != null)
            {
                SpaceName = ParameterText(Space, BuiltInParameter.ROOM_NAME) ?? Space.Name;
                SpaceNumber = ParameterText(Space, BuiltInParameter.ROOM_NUMBER);
            }

            SystemName = ParameterText(element, BuiltInParameter.RBS_SYSTEM_NAME_PARAM);
            SystemType = ParameterText(element, BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);

            if (doc != null && element.AssemblyInstanceId != ElementId.InvalidElementId
                && doc.GetElement(element.AssemblyInstanceId) is AssemblyInstance assembly)
            {
                AssemblyID = assembly.Id.Value.ToString();
                AssemblyCategory = assembly.Category?.Name;
                AssemblyMark = ParameterText(assembly, BuiltInParameter.ALL_MODEL_MARK);
                AssemblyType = assembly.AssemblyTypeName;
                AssemblyFamily = TypeOf(assembly)?.FamilyName;
            }
            if (doc != null && element.GroupId != ElementId.InvalidElementId)
            {
                var group = doc.GetElement(element.GroupId);
                if (group != null)
                {
                    GroupID = group.Id.Value.ToString();
                    GroupName = group.Name;
                }
            }

            BID_Keynote = element.LookupParameter("BID_Keynote")?.AsString();
            BID_Phase = element.LookupParameter("BID_Phase")?.AsString();
        }

        private void ReadHost(Element host)
        {
            if (host == null)
                return;
            var hostType = TypeOf(host);
            HostID = host.Id.Value.ToString();
            HostCategory = host.Category?.Name;
            HostFamily = hostType?.FamilyName;
            HostType = hostType?.Name;
            HostMark = ParameterText(host, BuiltInParameter.ALL_MODEL_MARK);
            HostComments = host.LookupParameter("Comments")?.AsString();
            if (hostType == null)
                return;
            HostTypeMark = ParameterText(hostType, BuiltInParameter.ALL_MODEL_TYPE_MARK);
            HostTypeKeyNote = hostType.LookupParameter("Keynote")?.AsString();
            HostTypeDescription = hostType.LookupParameter("Description")?.AsString();
            HostTypeFireRating = hostType.LookupParameter("Fire Rating")?.AsString();
            HostTypeAssemblyCode = ParameterText(hostType, BuiltInParameter.UNIFORMAT_CODE);
            HostTypeAssemblyDescription = ParameterText(hostType, BuiltInParameter.UNIFORMAT_DESCRIPTION);
            HostTypeManufacturer = ParameterText(hostType, BuiltInParameter.ALL_MODEL_MANUFACTURER);
        }

        /// <summary>
        /// The element's host values, or null for a missing element.
        /// </summary>
        public static ElementInfoCS GetHostData(Element element)
        {
            if (element == null)
                return null;
            return new ElementInfoCS(element, true);
        }

        /// <summary>
        /// The value shown in the column of that name: a grouping value read into the info, else
        /// the element's (or its type's) parameter of that name as text.
        /// </summary>
        public static string GetValueString(ElementInfoCS info, string name)
        {
            if (info == null)
                return null;
            switch (name)
            {
                case "Type": return info.Element != null ? info.Element.Name : info.Type;
                case "Document": return info.Document;
                case "Id": return info.Id.ToString();
                case "Category": return info.Category;
                case "Phase": return info.Phase;
                case "Mark": return info.Mark;
                case "Family": return info.Family;
                case "Type Mark": return info.TypeMark;
                case "Level": return info.Level;
                case "Department": return info.Department;
                case "Room Name": return info.RoomName;
                case "Room Number": return info.RoomNumber;
                case "Functionality": return info.Functionality;
                case "Host Category": return info.HostCategory;
                case "Host Family": return info.HostFamily;
                case "Host Type": return info.HostType;
                case "Host Mark": return info.HostMark;
                case "Host Type Mark": return info.HostTypeMark;
                case "Host Keynote": return info.HostTypeKeyNote;
                case "Host Comments": return info.HostComments;
                case "Host ID": return info.HostID;
                case "Host Type Description": return info.HostTypeDescription;
                case "Host Type Fire Rating": return info.HostTypeFireRating;
                case "Host Type Assembly Code": return info.HostTypeAssemblyCode;
                case "Host Type Assembly Description": return info.HostTypeAssemblyDescription;
                case "Host Type Manufacturer": return info.HostTypeManufacturer;
                case "System Name": return info.SystemName;
                case "System Type": return info.SystemType;
                case "Space Name": return info.SpaceName;
                case "Space Number": return info.SpaceNumber;
                case "Zone Name": return info.ZoneName;
                case "Assembly Category": return info.AssemblyCategory;
                case "Assembly ID": return info.AssemblyID;
                case "Assembly Mark": return info.AssemblyMark;
                case "Assembly Family": return info.AssemblyFamily;
                case "Assembly Type": return info.AssemblyType;
                case "Group ID": return info.GroupID;
                case "Group Name": return info.GroupName;
                case "BID_Keynote": return info.BID_Keynote;
                case "BID_Phase": return info.BID_Phase;
            }
            if (info.Element == null)
                return null;
            var p = info.Element.LookupParameter(name) ?? TypeOf(info.Element)?.LookupParameter(name);
            return p == null ? null : Text(p);
        }

        private static ElementType TypeOf(Element element)
        {
            var typeId = element.GetTypeId();
            if (element.Document == null || typeId == null || typeId == ElementId.InvalidElementId)
                return null;
            return element.Document.GetElement(typeId) as ElementType;
        }

        private static string ParameterText(Element element, BuiltInParameter builtInParameter)
        {
            var p = element?.get_Parameter(builtInParameter);
            return p == null ? null : Text(p);
        }

        private static string Text(Parameter p)
        {
            switch (p.StorageType)
            {
                case StorageType.String:
                    return p.AsString();
                case StorageType.ElementId:
                    var id = p.AsElementId();
                    return id == ElementId.InvalidElementId ? null : p.Element?.Document?.GetElement(id)?.Name;
                default:
                    return p.AsValueString();
            }
        }
    }
}
