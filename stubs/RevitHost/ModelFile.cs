// Stands in for the host (Revit): the stand-in document a command runs on, read from a small XML model file:
// <Model title="...">
//   <Element id="101" class="Wall" category="OST_Walls" name="Wall 1">
//     <Parameter name="Comments" type="String" value="north side" />
//     <Parameter name="WALL_USER_HEIGHT_PARAM" value="9.84" />
//     <Parameter name="Panel" guid="..." type="Integer" value="1" />
//   </Element>
//   <Element id="201" class="RoofBase" category="OST_Roofs" name="Roof 1">
//     <Face>0,0,0 12,0,0 12,4,3 0,4,3</Face>
//   </Element>
//   <Selection>101 102</Selection>
// </Model>
// class: a host API element class (Element when left out); category: a BuiltInCategory, "OST_" may be left out. A parameter
// named after a BuiltInParameter is that built-in one, any other a project parameter (shared when it has a guid); type:
// Double, Integer, String or ElementId (String, or the built-in one's, when left out); doubles in internal units (feet,
// radians). Ids left out follow the highest so far; the first view is the active one; Selection lists the selected ids. A Face
// gives the element a planar face through its corners (x,y,z in feet, counterclockwise seen from the side it looks to):
// a roof's slopes are its faces that look up, and their slope is the face's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace RevitHost
{
    internal static class ModelFile
    {
        /// <summary>Reads the model into a new document of the application and gives the ids it names as selected.</summary>
        public static Document Read(string path, Application application, out IList<ElementId> selectedIds)
        {
            XElement root = XDocument.Load(path).Root;
            var document = new Document(application)
            {
                Title = (string)root.Attribute("title") ?? Path.GetFileNameWithoutExtension(path),
            };

            foreach (XElement element in root.Elements("Element"))
                ReadElement(document, element);
            document.NextElementId = document.AllElements.Select(e => e.Id.Value + 1).DefaultIfEmpty(1).Max();

            document.ActiveView = document.AllElements.OfType<View>().FirstOrDefault();

            selectedIds = root.Elements("Selection")
                .SelectMany(s => s.Value.Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(id => new ElementId(long.Parse(id, CultureInfo.InvariantCulture)))
                .ToList();
            return document;
        }

        private static void ReadElement(Document document, XElement source)
        {
            // An element without an id takes the one after the highest so far.
            string id = (string)source.Attribute("id");
            document.NextElementId = id != null
                ? long.Parse(id, CultureInfo.InvariantCulture)
                : document.AllElements.Select(e => e.Id.Value + 1).DefaultIfEmpty(1).Max();

            Type type = ElementClass((string)source.Attribute("class") ?? nameof(Element));
            var element = (Element)Activator.CreateInstance(type, document);

            string name = (string)source.Attribute("name");
            if (name != null)
                element.Name = name;

            string category = (string)source.Attribute("category");
            if (category != null)
                element.Category = document.Settings.Categories.get_Item(CategoryOf(category));

            foreach (XElement parameter in source.Elements("Parameter"))
                ReadParameter(element, parameter);

            List<Face> faces = source.Elements("Face").Select(ReadFace).ToList();
            if (faces.Count > 0)
                element.Geometry = new GeometryElement(new GeometryObject[] { new Solid(faces, null, 0) });
        }

        /// <summary>A planar face through its corners, in order, the face looking to the side they turn counterclockwise around.</summary>
        private static Face ReadFace(XElement source)
        {
            List<XYZ> corners = source.Value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(point => point.Split(',').Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray())
                .Select(c => new XYZ(c[0], c[1], c[2]))
                .ToList();
            if (corners.Count < 3)
                throw new FormatException("A face needs three corners or more.");
            XYZ normal = XYZ.Zero;
            for (int i = 0; i < corners.Count; i++)
                normal += corners[i].CrossProduct(corners[(i + 1) % corners.Count]);
            var edges = corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % corners.Count])).ToList();
            return new PlanarFace(Plane.CreateByNormalAndOrigin(normal, corners[0]), new List<CurveLoop> { CurveLoop.Create(edges) });
        }

        /// <summary>An element class of the host API by its name (Wall) or full name (Autodesk.Revit.DB.Wall).</summary>
        private static Type ElementClass(string name)
        {
            Type type = typeof(Element).Assembly.GetTypes()
                .FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Element).IsAssignableFrom(t) && !t.IsAbstract
                                     && t.GetConstructor(new[] { typeof(Document) }) != null);
            return type ?? throw new FormatException("No element class '" + name + "' in the host API.");
        }

        private static BuiltInCategory CategoryOf(string name)
        {
            if (Enum.TryParse(name, out BuiltInCategory category) || Enum.TryParse("OST_" + name, out category))
                return category;
            throw new FormatException("No category '" + name + "'.");
        }

        /// <summary>A built-in parameter by its BuiltInParameter name, otherwise a project (or, with a guid, a shared) parameter.</summary>
        private static void ReadParameter(Element element, XElement source)
        {
            string name = (string)source.Attribute("name") ?? throw new FormatException("A parameter without a name.");
            string typeName = (string)source.Attribute("type");
            string guid = (string)source.Attribute("guid");
            string value = (string)source.Attribute("value") ?? source.Value;

            Parameter parameter;
            if (guid == null && Enum.TryParse(name, out BuiltInParameter builtIn) && builtIn != BuiltInParameter.INVALID)
            {
                parameter = element.get_Parameter(builtIn);
            }
            else
            {
                StorageType storageType = typeName == null ? StorageType.String : (StorageType)Enum.Parse(typeof(StorageType), typeName, true);
                Definition definition = guid != null
                    ? new ExternalDefinition(name, new ForgeTypeId(), new Guid(guid))
                    : (Definition)new InternalDefinition(name, new ForgeTypeId());
                parameter = element.AddParameter(definition, storageType);
            }

            StorageType storage = typeName != null ? (StorageType)Enum.Parse(typeof(StorageType), typeName, true) : parameter.StorageType;
            switch (storage)
            {
                case StorageType.Double:
                    parameter.Set(double.Parse(value, CultureInfo.InvariantCulture));
                    break;
                case StorageType.Integer:
                    parameter.Set(int.Parse(value, CultureInfo.InvariantCulture));
                    break;
                case StorageType.ElementId:
                    parameter.Set(new ElementId(long.Parse(value, CultureInfo.InvariantCulture)));
                    break;
                default:
                    parameter.Set(value);
                    break;
            }
        }
    }
}
