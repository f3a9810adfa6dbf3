/*
 * Holds the set of frame dimension rules for one assembly view type: which kinds of dimension to
 * place, on which side of the frame and how far away. InitDefault builds the rule list for a given
 * view type. After XML loading, InitAferDeserialized copies each stored distance into its editable
 * field, hides the frame-and-sheathing option and sets ReadOnly from the view type and layer.
 * Persist copies the edited distances back into the stored ones before writing the XML, so edits
 * only reach the file through that path. IsDimensionNeeded and GetDimensionParameters look up
 * rules by dimension kind.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public class FrameDimensionConfig : IRuleParameterExtendedProvider, INotifyPropertyChanged
{
    /// <summary>
    /// File name Persist writes to; as a public field without XmlIgnore, XmlSerializer also writes
    /// it into that file.
    /// </summary>
    public string _configFileName = "FrameDimensionsConfig.xml";

    /// <summary>
    /// WPF pack URI of the group icon, exposed through IMAGE and not stored in the XML.
    /// </summary>
    [XmlIgnore]
    public string image = @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component/Forms/Resources/Images/WorkShop/Dimensions.png";

    /// <summary>
    /// The handler is copied to a local first so an unsubscribe between the null check and the call
    /// cannot leave it null; of this class's setters, only IMAGE raises it.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
        PropertyChangedEventHandler? handler = PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Serialized, but InitAferDeserialized overwrites the loaded value through SetReadOnly.
    /// </summary>
    public bool ReadOnly
    {
        get
        {
            return _readOnly;
        }

        set
        {
            _readOnly = value;
        }
    }

    [XmlIgnore]
    public string IMAGE
    {
        get
        {
            return image;
        }

        set
        {
            image = value;
            OnPropertyChanged(nameof(IMAGE));
        }
    }

    /// <summary>
    /// The backing field starts as a new GraphicsConfig, so InitDefault and SetReadOnly can set its
    /// flags without creating it.
    /// </summary>
    public GraphicsConfig ViewGraphicsConfig
    {
        get
        {
            return _viewGraphicsConfig;
        }

        set
        {
            _viewGraphicsConfig = value;
        }
    }

    /// <summary>
    /// The backing field has no initializer, so the list is null until InitDefault or
    /// deserialization fills it; IsDimensionNeeded checks for null, and the unit loops end in their
    /// catch blocks.
    /// </summary>
    public List<FrameDimensionConfigItem> FrameDimensionsConfigItems
    {
        get { return _frameDimensionsConfigItems; }
        set { _frameDimensionsConfigItems = value; }
    }

    /// <summary>
    /// Runtime list of dimension types offered for selection; it is not written to the XML.
    /// </summary>
    [XmlIgnore]
    public List<ElementIdAndName> AllDimensionTypes
    {
        get { return _allDimensionTypes; }
        set { _allDimensionTypes = value; }
    }

    /// <summary>
    /// Needed by XmlSerializer; leaves the rule list null.
    /// </summary>
    public FrameDimensionConfig()
    {
    }

    public FrameDimensionConfig(RevitAssemblyViewType viewType)
    {
        InitDefault(viewType);
    }

    /// <summary>
    /// Replaces any existing rules, and every default rule has no dimension type yet
    /// (InvalidElementId). Top elevations and the default case get the same two read-only rules:
    /// horizontal at the bottom, vertical at the right. Front and back elevations get four rules
    /// and leave ReadOnly unchanged, which is false on a new object.
    /// </summary>
    public void InitDefault(RevitAssemblyViewType viewType)
    {
        _frameDimensionsConfigItems = new List<FrameDimensionConfigItem>();

        // When GetDimensionDistanceFromFrame resolves a dimension type, this value is multiplied
        // by the type's snap distance and the view scale; otherwise it is returned as is.
        double distanceFromFrame = 1.5d;

        if (viewType == RevitAssemblyViewType.ElevationTop)
        {
            ReadOnly = true;
            _frameDimensionsConfigItems.Add(new FrameDimensionConfigItem(FrameDimensionType.Horizontal, ElementId.InvalidElementId, FrameDimensionPositionType.Bottom, distanceFromFrame, true));
            _frameDimensionsConfigItems.Add(new FrameDimensionConfigItem(FrameDimensionType.Vertical, ElementId.InvalidElementId, FrameDimensionPositionType.Right, distanceFromFrame, true));
        }
        else
        {
            switch (viewType)
            {
                case RevitAssemblyViewType.ElevationFront:
                case RevitAssemblyViewType.ElevationBack:
                    _frameDimensionsConfigItems.Add(new FrameDimensionConfigItem(FrameDimensionType.Horizontal, ElementId.InvalidElementId, FrameDimensionPositionType.Top, distanceFromFrame, false));
                    _frameDimensionsConfigItems.Add(new FrameDimensionConfigItem(FrameDimensionType.Vertical, ElementId.InvalidElementId, FrameDimensionPositionType.Right, distanceFromFrame, true));
                    _frameDimensionsConfigItems.Add(new FrameDimensionConfigItem(FrameDimensionType.Studs, ElementId.InvalidElementId, FrameDimensionPositionType.Bottom, distanceFromFrame, true));
                    _frameDimensionsConfigItems.Add(new FrameDimensionConfigItem(FrameDimensionType.AdditionalStuds, ElementId.InvalidElementId, FrameDimensionPositionType.Bottom, distanceFromFrame, false));
                    // Front and back views turn on dimensioning of frame and sheathing but hide
                    // that option; SetReadOnly shows it again for sheathing layers.
                    ViewGraphicsConfig.DimensionFrameAndSheeting = true;
                    ViewGraphicsConfig.DimensionFrameAndSheetingVisible = false;
                    break;

                default:
                    ReadOnly = true;
                    _frameDimensionsConfigItems.Add(new FrameDimensionConfigItem(FrameDimensionType.Horizontal, ElementId.InvalidElementId, FrameDimensionPositionType.Bottom, distanceFromFrame, true));
                    _frameDimensionsConfigItems.Add(new FrameDimensionConfigItem(FrameDimensionType.Vertical, ElementId.InvalidElementId, FrameDimensionPositionType.Right, distanceFromFrame, true));
                    // Unlike the top-elevation branch, this case makes the frame-and-sheathing
                    // option visible.
                    ViewGraphicsConfig.DimensionFrameAndSheetingVisible = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Only ElevationFront becomes editable; ElevationBack falls to the default case and becomes
    /// read-only even though InitDefault gave it the editable rule set. Only sheathing layers on
    /// front or back views make the frame-and-sheathing option visible; otherwise its visibility is
    /// left as it was.
    /// </summary>
    public void SetReadOnly(RevitAssemblyViewType viewType, FrameLayerType flt)
    {
        try
        {
            switch (viewType)
            {
                case RevitAssemblyViewType.ElevationFront:
                    ReadOnly = false;
                    break;

                case RevitAssemblyViewType.ElevationTop:
                    ReadOnly = true;
                    break;

                default:
                    ReadOnly = true;
                    break;
            }

            if (FrameLayerTypeUtils.IsSheathing(flt))
            {
                if (viewType == RevitAssemblyViewType.ElevationFront || viewType == RevitAssemblyViewType.ElevationBack)
                {
                    ViewGraphicsConfig.DimensionFrameAndSheetingVisible = true;
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Gives each rule the document and copies its stored distance into its editable field; an
    /// exception, such as a null list, stops the loop silently.
    /// </summary>
    public void InitProjectUnits(Document doc)
    {
        try
        {
            foreach (FrameDimensionConfigItem item in FrameDimensionsConfigItems)
            {
                item.InitProjectUnits(doc);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reverse of InitProjectUnits: copies each rule's editable distance back into the serialized
    /// field.
    /// </summary>
    public void OnSaveProjectUnits(Document doc)
    {
        try
        {
            foreach (FrameDimensionConfigItem item in FrameDimensionsConfigItems)
            {
                item.OnSaveProjectUnits(doc);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Edited distances must be pushed back first, because DistanceFromFrameProjectUnits is
    /// XmlIgnore and only DistanceFromFrame reaches the file. The flag chooses between a
    /// metric/imperial-specific path and the plain file name. Failures are swallowed.
    /// </summary>
    public void Persist(Document doc)
    {
        try
        {
            OnSaveProjectUnits(doc);
            if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
            {
                ApplicationData.SerializeXmlWithPath(this, AssemblyViewConfig.GetPathToMetricImperial(_configFileName));
            }
            else
            {
                ApplicationData.SerializeXml(this, _configFileName);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Visibility is reset to false before SetReadOnly, so after loading only sheathing layers on
    /// front or back views show the frame-and-sheathing option.
    /// </summary>
    public void InitAferDeserialized(Document doc, RevitAssemblyViewType viewType, FrameLayerType flt)
    {
        InitProjectUnits(doc);
        ViewGraphicsConfig.DimensionFrameAndSheetingVisible = false;
        SetReadOnly(viewType, flt);
    }

    /// <summary>
    /// Fixed caption; the setter discards any value. TAG returns the same text.
    /// </summary>
    [XmlIgnore]
    public string GroupName
    {
        get
        {
            return "Frame Dimensions";
        }
        set
        {
        }
    }

    [XmlIgnore]
    public bool IsVisible
    {
        get
        {
            return _isVisible;
        }
        set
        {
            _isVisible = value;
        }
    }

    /// <summary>
    /// First throws when no rule matches or the list is null, and the catch turns that into null;
    /// with duplicate kinds the earliest rule wins.
    /// </summary>
    public FrameDimensionConfigItem? GetDimensionParameters(FrameDimensionType dimensionType)
    {
        try
        {
            return FrameDimensionsConfigItems.First((x) => x.FrameDimensioningType == dimensionType);
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// A dimension counts as needed as soon as any rule of that kind exists, whatever its other
    /// settings.
    /// </summary>
    public bool IsDimensionNeeded(FrameDimensionType frameDimensionType)
    {
        try
        {
            if (FrameDimensionsConfigItems != null)
            {
                return FrameDimensionsConfigItems.Any((x) => x.FrameDimensioningType == frameDimensionType);
            }
        }
        catch
        {
        }

        return false;
    }

    [XmlIgnore]
    public string TAG
    {
        get
        {
            return GroupName;
        }
        set
        {
        }
    }

    public string DisplayName { get; set; }

    private bool _readOnly;
    private List<FrameDimensionConfigItem> _frameDimensionsConfigItems;
    public event PropertyChangedEventHandler? PropertyChanged;
    private GraphicsConfig _viewGraphicsConfig = new GraphicsConfig();
    private List<ElementIdAndName> _allDimensionTypes = new List<ElementIdAndName>();
    private bool _isVisible = true;

    /// <summary>
    /// Defaults to StudType.INVALID until set.
    /// </summary>
    public StudType StudsType
    {
        get
        {
            return _studsType;
        }

        set
        {
            _studsType = value;
        }
    }

    private StudType _studsType = StudType.INVALID;
}
