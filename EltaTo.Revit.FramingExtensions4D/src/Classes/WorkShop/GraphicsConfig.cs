/*
 * Holds per-user graphics preferences for views, loads and saves them as an XML file through
 * ApplicationData, and applies the discipline and display-style choices to a Revit view. GetConfig
 * is the entry point: it reads the file or falls back to defaults, and in both cases records the
 * file name so a later Persist writes back to that same file. Of the properties, only
 * DimensionFrameAndSheeting raises PropertyChanged, so bound UI is notified of changes to that one
 * alone.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public class GraphicsConfig : INotifyPropertyChanged
{
    private bool __dimensionFrameAndSheetingVisible;
    /// <summary>
    /// Private, so XmlSerializer does not write it; GetConfig sets it after loading so Persist
    /// targets the file the settings came from.
    /// </summary>
    private string _configFileName = "GraphicsConfig.xml";
    private bool _dimensionFrameAndSheeting = true;
    private bool _shadedDisplayStyle = true;
    private bool _structuralDiscipline = true;


    public bool StructuralDiscipline
    {
        get => _structuralDiscipline;
        set => _structuralDiscipline = value;
    }


    public bool ShadedDisplayStyle
    {
        get => _shadedDisplayStyle;
        set => _shadedDisplayStyle = value;
    }

    public bool DimensionFrameAndSheeting
    {
        get => _dimensionFrameAndSheeting;
        set
        {
            _dimensionFrameAndSheeting = value;
            OnPropertyChanged(nameof(DimensionFrameAndSheeting));
        }
    }


    public bool DimensionFrameAndSheetingVisible
    {
        get => __dimensionFrameAndSheetingVisible;
        set => __dimensionFrameAndSheetingVisible = value;
    }

    /// <summary>
    /// Save failures are swallowed, so the in-memory settings stay as they are while the file may
    /// be unchanged.
    /// </summary>
    public void Persist()
    {
        try
        {
            ApplicationData.SerializeXml(this, _configFileName);
        }
        catch
        {
        }
    }

    public static GraphicsConfig GetConfig(string xmlName)
    {
        try
        {
            var res = ApplicationData.DeserializeXml(typeof(GraphicsConfig), xmlName) as GraphicsConfig;
            if (res != null)
            {
                res._configFileName = xmlName;
                return res;
            }
        }
        catch
        {
        }

        // Reached when deserialization throws or yields no GraphicsConfig; the new instance has
        // all three option flags true and the visibility flag false.
        return new GraphicsConfig { _configFileName = xmlName };
    }

    /// <summary>
    /// Each setting has its own try, so a failure while changing the discipline still lets the
    /// display style be applied; a null view changes nothing.
    /// </summary>
    public void SetView(View v)
    {
        try
        {
            if (v != null)
            {
                try
                {
                    if (v.CanModifyViewDiscipline())
                    {
                        if (StructuralDiscipline)
                            v.Discipline = ViewDiscipline.Structural;
                        else
                            v.Discipline = ViewDiscipline.Architectural;
                    }
                }
                catch
                {
                    // ignored
                }

                try
                {
                    if (v.CanModifyDisplayStyle())
                    {
                        if (ShadedDisplayStyle)
                            v.DisplayStyle = DisplayStyle.ShadingWithEdges;
                        else
                            v.DisplayStyle = DisplayStyle.HLR;
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }
        catch
        {
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged(string name)
    {
        var handler = PropertyChanged;
        if (handler != null) handler(this, new PropertyChangedEventArgs(name));
    }
}
