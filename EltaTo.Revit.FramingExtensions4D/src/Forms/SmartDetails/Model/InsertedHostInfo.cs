/*
 * Records a snapshot of a host element's unique id, location-curve length, connector profile
 * shape, width, height and volume. It later compares a host against that snapshot to decide
 * whether the host's inserted smart details must be reinserted. The constructor reads each value
 * in its own try block, so a value that cannot be read keeps its default: -1 for Length, Invalid
 * for Shape and 0 for the rest. IsReinsertNeeded re-reads the same values through the same private
 * getters, so both sides of each comparison are computed the same way, and it also checks the
 * inserted elements persisted for the host.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;


using EltaTo.ElementUtils.GeometryUtils;

using EltaTo.Revit.Extentions.MEP.Common;
using EltaTo.Utilities;

using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

public class InsertedHostInfo
{
    private double _width;
    private double _height;
    private double _volume;
    /// <summary>
    /// -1 means no length was captured; IsReinsertNeeded then skips every dimension check and only
    /// examines Part hosts.
    /// </summary>
    private double _length = -1;
    public string UId
    {
        get => _uId;
        set => _uId = value;
    }
    private string _uId = string.Empty;
    public double Volume
    {
        get => _volume;
        set => _volume = value;
    }
    public double Height
    {
        get => _height;
        set => _height = value;
    }
    public double Width
    {
        get => _width;
        set => _width = value;
    }
    public ConnectorProfileType Shape
    {
        get => _shape;
        set => _shape = value;
    }
    /// <summary>
    /// Invalid means no shape was captured; IsShapeUnChanged then treats any current shape as
    /// unchanged.
    /// </summary>
    private ConnectorProfileType _shape = ConnectorProfileType.Invalid;

    public InsertedHostInfo()
    {

    }
    public InsertedHostInfo(Element host)
    {
        UId = host.UniqueId;
        try
        {
            this.Length = host.GetLocationCurveCurveRecalculated().Length;
        }
        catch
        {
        }
        try
        {
            Shape = HangersManager.GetShape(host, false);
        }
        catch
        {
        }
        try
        {
            Width = GetWidth(host);
        }
        catch
        {
        }
        try
        {
            Height = GetHeight(host);
        }
        catch
        {
        }
        try
        {
            Volume = GetVolume(host);
        }
        catch
        {
        }
    }
    /// <summary>
    /// Reads the parameter found by the label of the built-in curve width parameter, on the
    /// instance or its type. Falls back to a parameter named "Width" when the first is missing or
    /// its text does not parse as a double. Returns 0 when neither gives a number or a call throws.
    /// </summary>
    private double GetWidth(Element host)
    {
        double width = 0.0;
        try
        {

            var value = host.GetParameterValueInstaceOrType(LabelUtils.GetLabelFor(BuiltInParameter.RBS_CURVE_WIDTH_PARAM));
            if (value == null || !double.TryParse(value.ToString(), out width))
            {
                value = host.GetParameterValueInstaceOrType("Width");
                if (value != null)
                {
                    double.TryParse(value.ToString(), out width);
                }
            }

        }
        catch
        {
        }

        return width;
    }
    /// <summary>
    /// For host objects such as walls, uses the first parameter present among computed host volume,
    /// rebar array volume and "Volume", and only if it stores a double. Any other element gets the
    /// GetBeamH value, the same value GetHeight returns for elements that are neither walls nor
    /// ducts. Returns 0 on failure.
    /// </summary>
    private double GetVolume(Element host)
    {
        double volume = 0.0;

        try
        {
            if (host is HostObject)
            {
                var wall = host as HostObject;
                var parameter = wall.GetParameter(BuiltInParameter.HOST_VOLUME_COMPUTED);
                if (parameter == null)
                {
                    parameter = wall.GetParameter(BuiltInParameter.STRUCTURAL_REBAR_ARRAY_VOLUME);
                    if (parameter == null)
                    {
                        parameter = wall.GetParameter("Volume");
                    }
                }
                if (parameter != null && parameter.StorageType == StorageType.Double)
                {
                    volume = parameter.AsDouble();
                }
            }
            else
                volume = host.GetBeamH();
        }

        catch
        {
        }

        return volume;
    }
    private double GetHeight(Element host)
    {
        double height = 0.0;
        try
        {
            if (host is Wall)
            {
                // The cast throws when the value is not a boxed double; the catch then leaves
                // height at 0.
                height = (double)host.GetParameterValue(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            }
            else if (host is Duct)
            {
                height = (double)host.GetParameterValue(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            }
            else
            {
                height = host.GetBeamH();
            }
        }
        catch
        {
        }
        return height;
    }
    public double Length
    {
        get
        {
            return _length;
        }
        set
        {
            _length = value;
        }
    }

    public bool IsReinsertNeeded(Element host, UIApplication uiApplication)
    {
        var shapeChanged = false;
        return IsReinsertNeeded(host, out shapeChanged, uiApplication);
    }

    /// <summary>
    /// Returns true at the first difference, checking length, width, height, the inserted elements
    /// and volume in that order, with doubles compared through IsDoublesEqual. When a captured
    /// shape differs from the current one, no dimensions are compared: shapeChanged is set and the
    /// result is false, so the caller must act on the flag. Exceptions also give false.
    /// </summary>
    public bool IsReinsertNeeded(Element host, out bool shapeChanged, UIApplication uiApplication)
    {
        shapeChanged = false;
        try
        {
            if (host != null && Length != -1)
            {
                if (IsShapeUnChanged(host))
                {
                    if (!this.Length.IsDoublesEqual(host.GetLocationCurveCurveRecalculated().Length))
                    {
                        return true;
                    }
                    else if (!this.Width.IsDoublesEqual(GetWidth(host)))
                        return true;
                    else if (!this.Height.IsDoublesEqual(GetHeight(host)))
                        return true;
                    else if (IsEqualElementInRuleAndHost(host, uiApplication))
                        return true;
                    else if (!this.Volume.IsDoublesEqual(GetVolume(host)))
                        return true;
                }
                else
                {
                    shapeChanged = true;
                }
            }
            else if (host is Autodesk.Revit.DB.Part)
            {
                // Reached when the host is null or no length was captured; only Part hosts are
                // then checked, and only for their inserted elements.
                if (IsEqualElementInRuleAndHost(host, uiApplication))
                {
                    return true;
                }
            }
        }

        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Returns true when the inserted elements recorded for this host no longer match it. This
    /// covers an id that no longer resolves in the active document, a family instance with no host
    /// or another host, or any element that is not a family instance, because only hosted family
    /// instances are counted. Example: three ids resolve to two family instances on this host and
    /// one other element, giving counts 2 and 3, so the result is true. Without persisted host info
    /// it returns false.
    /// </summary>
    private bool IsEqualElementInRuleAndHost(Element host, UIApplication uiApplication)
    {
        int totalInsertedFromRules = 0;
        int totalInsertedAttachedToRebars = 0;


        var insertedHostInfo = IHInfo.GetPersisteDetailHost(host);
        if (insertedHostInfo.HostInfo == null)
        {
            return false;
        }

        foreach (var insertedConfiguration in insertedHostInfo.HostInfo.GetAllInsertedConfigurations())
        {

            foreach (var rule in insertedConfiguration.InsertedElementsToHost)
            {

                totalInsertedFromRules += rule.InsertedElementGUIDS.Count;
                foreach (var item in rule.InsertedElementGUIDS)
                {
                    Element insertedElement = CollectorUtils.GetElement(uiApplication.ActiveUIDocument.Document, item);
                    if (insertedElement == null)
                    {
                        return true;
                    }
                    else if (insertedElement is FamilyInstance)
                    {
                        var familyInstance = insertedElement as FamilyInstance;
                        if (familyInstance.Host == null)
                        {
                            return true;
                        }
                        else if (familyInstance.Host.Id != host.Id)
                        {
                            return true;
                        }
                        else
                        {
                            totalInsertedAttachedToRebars++;
                        }
                    }
                }
            }
        }

        if (totalInsertedAttachedToRebars != totalInsertedFromRules)
        {
            return true;
        }

        return false;
    }
    private bool IsShapeUnChanged(Element host)
    {
        // For example, a host info built with the parameterless constructor keeps Invalid and so
        // never reports a shape change.
        return (this.Shape == HangersManager.GetShape(host, false)) || Shape == ConnectorProfileType.Invalid;
    }


}
