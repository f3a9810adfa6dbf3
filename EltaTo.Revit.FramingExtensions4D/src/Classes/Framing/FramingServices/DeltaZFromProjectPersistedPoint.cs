using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Writes on each member of a frame how high its lowest point stands above the lowest framing
/// point kept in the project, or, while none is kept, above the project base point.
/// </summary>
public class DeltaZFromProjectPersistedPoint
{
    private const string DeltaZParameter = "FM Delta Z";
    private const string LowestPointField = "LowestFramingPointZ";
    private static readonly Guid LowestPointSchemaGuid = new Guid("5b0d6f7e-2c41-4e8a-9a53-0e6c1f4b7d21");

    private readonly List<FamilyInstance> _members;
    private readonly double _baseZ;

    private DeltaZFromProjectPersistedPoint(List<FamilyInstance> members, double baseZ)
    {
        _members = members;
        _baseZ = baseZ;
    }

    /// <summary>
    /// The setter of the members of the manager's frame, the details left out.
    /// </summary>
    public static DeltaZFromProjectPersistedPoint GetDeltaZSetter(WallFramingManager frameManager, Document doc)
    {
        return new DeltaZFromProjectPersistedPoint(frameManager.Frame.GetAllFrameBeams(doc, true, false),
            GetLowestFramingPointZ(doc) ?? BasePoint.GetProjectBasePoint(doc).Position.Z);
    }

    /// <summary>
    /// The lowest point of the selected members (or of those picked) is kept in the project as
    /// the lowest framing point, and the members of every frame of the project have their heights
    /// written anew from it. Cancelled when no member with a location is picked.
    /// </summary>
    public static Result PromptToSetLowestFramingPoint(UIDocument uiDoc)
    {
        Document doc = uiDoc.Document;
        var lowest = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, null, Localization.GetString("messageSelectLowestFramingElement", "Select the lowest framing element"))
            .OfType<FamilyInstance>().Select(Lowest).Where(x => x.HasValue).ToList();
        if (!lowest.Any())
        {
            return Result.Cancelled;
        }

        double z = lowest.Min().Value;
        var schema = Schema.Lookup(LowestPointSchemaGuid) ?? CreateSchema();
        var entity = new Entity(schema);
        entity.Set(schema.GetField(LowestPointField), z, UnitTypeId.Feet);
        doc.ProjectInformation.SetEntity(entity);
        AllProjectFrames.GetAllProjectFrames(doc)
            .ForEach(x => new DeltaZFromProjectPersistedPoint(x.GetAllFrameBeams(doc, true, false), z).SetZDeltas());
        return Result.Succeeded;
    }

    /// <summary>
    /// The height of the lowest framing point kept in the project; null while none is kept.
    /// </summary>
    public static double? GetLowestFramingPointZ(Document doc)
    {
        var schema = Schema.Lookup(LowestPointSchemaGuid);
        var entity = schema == null ? null : doc.ProjectInformation?.GetEntity(schema);
        return entity != null && entity.IsValid() ? entity.Get<double>(schema.GetField(LowestPointField), UnitTypeId.Feet) : (double?)null;
    }

    private static Schema CreateSchema()
    {
        var builder = new SchemaBuilder(LowestPointSchemaGuid);
        builder.SetReadAccessLevel(AccessLevel.Public);
        builder.SetWriteAccessLevel(AccessLevel.Public);
        builder.SetSchemaName("LowestFramingPoint");
        builder.AddSimpleField(LowestPointField, typeof(double)).SetSpec(SpecTypeId.Length);
        return builder.Finish();
    }

    /// <summary>
    /// The height of the lowest end of the member's location line, or of its location point;
    /// null for a member with neither.
    /// </summary>
    private static double? Lowest(FamilyInstance member)
    {
        return member.Location switch
        {
            LocationCurve curve => Math.Min(curve.Curve.GetEndPoint(0).Z, curve.Curve.GetEndPoint(1).Z),
            LocationPoint point => point.Point.Z,
            _ => null
        };
    }

    /// <summary>
    /// Members with neither a location curve nor a location point are skipped.
    /// </summary>
    public void SetZDeltas()
    {
        foreach (FamilyInstance member in _members)
        {
            double? lowest = Lowest(member);
            if (lowest.HasValue)
            {
                member.SetParameterValue(DeltaZParameter, lowest.Value - _baseZ);
            }
        }
    }
}
