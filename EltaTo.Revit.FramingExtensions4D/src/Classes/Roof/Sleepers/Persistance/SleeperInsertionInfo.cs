/*
 * Defines the record stored for an inserted sleeper and the converter that fills it from an
 * InsertedSleeperData. The record holds the roof's unique id, the selected face's stable reference
 * string, the sleeper type's unique id, and the layout curve wrapped in a serializable form.
 */
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.ElementUtils;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.DTO;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;

public class SleeperInsertionInfo
{
    public string RoofGuid { get; set; }
    public string FaceReferenceGuid { get; set; }
    public string SleeperSymbolGuid { get; set; }
    public SerializableCurveGeneral LC { get; set; }

}

public class SleeperInsertionInfoFromDataProvider : IValueProvider<InsertedSleeperData, SleeperInsertionInfo>
{
    public SleeperInsertionInfo Provide (InsertedSleeperData insertionData)
    {
        // The roof and face ids come through null-conditional chains and become null when any link
        // is missing. Sleeper and its Symbol are dereferenced directly and must be set, or this
        // throws.
        var sleeperInsertInfo = new SleeperInsertionInfo()
        {
            RoofGuid = insertionData.HostModel?.HostModel?.HostElement?.UniqueId,
            FaceReferenceGuid = insertionData.HostModel?.HostModel?.SelectedFace?.FaceI?.StableRepresentationGuid,
            SleeperSymbolGuid = insertionData.Sleeper.Symbol.UniqueId,
            LC = new SerializableCurveGeneral()
            {
                SerializableCurve = SerializableCurveFactory.Create(insertionData.LC)
            }
        };

        return sleeperInsertInfo;
    }
}
