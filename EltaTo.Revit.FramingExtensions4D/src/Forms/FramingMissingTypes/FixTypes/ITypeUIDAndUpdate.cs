using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes;

/// <summary>
/// A family type a configuration names that the project lacks: its family and type name, and the
/// unique id of the type it uses, which can be replaced and then written back into the
/// configuration.
/// </summary>
public interface ITypeUIDAndUpdate
{
    string TypeUID { get; set; }

    /// <summary>
    /// The unique id of the type that replaces the missing one.
    /// </summary>
    string NewTypeUID { get; }

    string MissingTypeFamilyName { get; }

    string MissingTypeName { get; }

    void Update(Document doc);
}
