/*
 * Resolves the Revit element type to place for a roof beam from an insertion config. The beam kind
 * fixed at construction decides which type is used: Rafter takes the config's girder type and
 * Sleeper takes its sleeper type. The stored unique id of that type is then looked up in the held
 * document.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.RafterSymbolProviderByCinfig;
public class RafterSymbolProvider : IValueProvider<RafterInsertionConfig, ElementType>
{
    private DocumentContainer _docH;
    private RoofBeamType _beamType;

    public RafterSymbolProvider (DocumentContainer docH, RoofBeamType beamType)
    {
        _docH = docH;
        _beamType = beamType;
    }

    public ElementType Provide (RafterInsertionConfig config)
    {
        // A null config or inner config, a beam kind other than these two, or any exception gives
        // null. A found element that is not an ElementType also gives null through the as cast.
        try
        {
            if (config?.Config != null)
            {
                switch (_beamType)
                {
                    case RoofBeamType.Rafter:
                        return CollectorUtils.GetElement(_docH.Doc, config.Config.GirderType?.TypeUID) as ElementType;

                    case RoofBeamType.Sleeper:
                        return CollectorUtils.GetElement(_docH.Doc, config.Config.SleeperType?.TypeUID) as ElementType;
                }
            }
        }
        catch
        {

        }

        return null;
    }
}
