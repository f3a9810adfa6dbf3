/*
 * One frame dimension rule: the kind of dimension, its side, its distance from the frame and the
 * Revit dimension type to use. The type is kept as a numeric ID plus unique ID and name;
 * GetDimensionType tries the ID first and falls back to the name in AllDimensionTypes. The
 * distance is kept twice, a serialized value and an XmlIgnore editable value; InitProjectUnits and
 * OnSaveProjectUnits copy between them and store the document that later lookups use.
 * GetDimensionDistanceFromFrame scales the distance by the type's snap distance and the view
 * scale.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public class FrameDimensionConfigItem
{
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

    public FrameDimensionType FrameDimensioningType { get; set; }

    /// <summary>
    /// Get-only, so XmlSerializer does not write it; the display text comes from
    /// OpeningHeaderTypeUtils.GetDescription.
    /// </summary>
    [DisplayName("Dimensioning")]
    public string FrameDimensioningTypeName
    {
        get
        {
            return OpeningHeaderTypeUtils.GetDescription(FrameDimensioningType);
        }
    }

    [DisplayName("Position")]
    public FrameDimensionPositionType PositionType
    {
        get
        {
            return _positionType;
        }

        set
        {
            _positionType = value;
        }
    }

    public StudsDimensioningType StudDimensioningMode
    {
        get
        {
            return _studDimensioningMode;
        }

        set
        {
            _studDimensioningMode = value;
        }
    }

    [DisplayName("Distance from Frame")]
    public double DistanceFromFrame
    {
        get
        {
            return _distanceFromFrame;
        }

        set
        {
            _distanceFromFrame = value;
        }
    }

    /// <summary>
    /// Editable copy of DistanceFromFrame with the same caption; not stored, and only written back
    /// by OnSaveProjectUnits.
    /// </summary>
    [DisplayName("Distance from Frame")]
    [XmlIgnore]
    public double DistanceFromFrameProjectUnits
    {
        get
        {
            return _distanceFromFrameProjectUnits;
        }

        set
        {
            _distanceFromFrameProjectUnits = value;
        }
    }

    public string DimensionTypeUID
    {
        get
        {
            return _dimensionTypeUID;
        }

        set
        {
            _dimensionTypeUID = value;
        }
    }

    public long DimensionTypeID
    {
        get
        {
            return _dimensionTypeID;
        }

        set
        {
            _dimensionTypeID = value;
        }
    }

    /// <summary>
    /// The getter builds a new ElementId from the stored number on each call. The setter ignores
    /// null, stores the number, then refreshes UID and name using the document _doc holds at that
    /// moment; when the constructor calls it, none has been stored yet.
    /// </summary>
    [XmlIgnore]
    public ElementId DimensionTypeId
    {
        get { return (DimensionTypeID).Create(); }
        set
        {
            if (value != null)
            {
                DimensionTypeID = value.IntOrLong();
                UpdateTypeInfo(_doc);
            }
        }
    }

    public string DimensionTypeName
    {
        get
        {
            return _dimensionTypeName;
        }

        set
        {
            _dimensionTypeName = value;
        }
    }

    public FrameDimensionConfigItem()
    {
    }

    /// <summary>
    /// Both distance fields get the same value, so the rule is consistent before InitProjectUnits
    /// runs.
    /// </summary>
    public FrameDimensionConfigItem(FrameDimensionType dimType, ElementId dimensionTypeId, FrameDimensionPositionType position,
        double distanceFromFrame, bool readOnly)
    {
        this.FrameDimensioningType = dimType;
        this.DimensionTypeId = dimensionTypeId;
        this.PositionType = position;
        this.DistanceFromFrame = distanceFromFrame;
        this.DistanceFromFrameProjectUnits = distanceFromFrame;
        this._readOnly = readOnly;
    }

    /// <summary>
    /// Copies the value unchanged; no unit conversion happens here.
    /// </summary>
    public void InitProjectUnits(Document doc)
    {
        this._doc = doc;
        this._distanceFromFrameProjectUnits = _distanceFromFrame;
    }

    public void OnSaveProjectUnits(Document doc)
    {
        this._doc = doc;
        _distanceFromFrame = _distanceFromFrameProjectUnits;
    }

    /// <summary>
    /// Only a resolved DimensionType updates UID and name; otherwise the old name stays, so
    /// GetDimensionType can still fall back to it.
    /// </summary>
    public void UpdateTypeInfo(Document doc)
    {
        try
        {
            if (CollectorUtils.GetElement(doc, DimensionTypeId) is DimensionType dimensionType)
            {
                this.DimensionTypeUID = dimensionType.UniqueId;
                this.DimensionTypeName = dimensionType.Name;
            }
        }
        catch
        {
        }
    }

    [XmlIgnore]
    public List<ElementIdAndName> AllDimensionTypes
    {
        get { return _allDimensionTypes; }
        set { _allDimensionTypes = value; }
    }

    /// <summary>
    /// After storing the list, the resolved type's ID is written straight to the field, or
    /// InvalidElementId's value if none resolves; UID and name are not refreshed here.
    /// </summary>
    public void SetDimensionTypes(List<ElementIdAndName> dimTypes)
    {
        _allDimensionTypes = dimTypes;
        try
        {
            DimensionType? dimensionType = GetDimensionType(_doc);
            if (dimensionType != null)
            {
                _dimensionTypeID = dimensionType.Id.IntOrLong();
            }
            else
            {
                _dimensionTypeID = ElementId.InvalidElementId.IntOrLong();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Looks up by ID first, then by name in AllDimensionTypes. If no name matches, or the list is
    /// null, Find's null result makes .ElementID throw, and the catch returns null.
    /// </summary>
    public DimensionType? GetDimensionType(Document doc)
    {
        try
        {
            if (CollectorUtils.GetElement(doc, DimensionTypeId) is DimensionType exinst)
            {
                return exinst;
            }

            if (!string.IsNullOrWhiteSpace(DimensionTypeName))
            {
                return CollectorUtils.GetElement(doc, AllDimensionTypes.Find((x) => x.Name == DimensionTypeName).ElementID) as DimensionType;
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Uses the serialized DistanceFromFrame, not the editable project-units value.
    /// </summary>
    public double GetDimensionDistanceFromFrame(Document doc, DimensionType? dtSimple, View view, Line dimLine, ReferenceArray ra)
    {
        return GetDimensionDistanceFromFrame(doc, dtSimple, view, dimLine, ra, DistanceFromFrame);
    }

    /// <summary>
    /// With no type given, a temporary dimension is created just to read the type Revit assigns it,
    /// then deleted. Example: snap distance 0.01, view scale 50 and distance 1.5 give 0.01 × 50 ×
    /// 1.5 = 0.75. If no type can be found, or anything throws, the raw distance is returned.
    /// </summary>
    public static double GetDimensionDistanceFromFrame(Document doc, DimensionType? dtSimple, View view, Line dimLine,
        ReferenceArray ra, double distanceFromFrame)
    {
        try
        {
            if (dtSimple == null)
            {
                Dimension? temporaryDimension = null;
                // A SubTransaction has to run inside an open Transaction on doc; otherwise Start
                // throws, the catch runs and dtSimple stays null.
                SubTransaction subTransaction = new SubTransaction(doc);
                try
                {
                    subTransaction.Start();
                    temporaryDimension = doc.Create.NewDimension(view, dimLine, ra);
                    if (temporaryDimension != null)
                    {
                        dtSimple = temporaryDimension.DimensionType;
                    }
                }
                catch
                {
                }
                finally
                {
                    try
                    {
                        // Commits even when creation failed, so the subtransaction is always
                        // closed; the temporary dimension is deleted after the commit.
                        subTransaction.Commit();
                    }
                    catch
                    {
                    }
                }

                if (temporaryDimension != null)
                {
                    DocumentUtils.DeleteElement(temporaryDimension);
                }
            }

            if (dtSimple != null)
            {
                return ElementUtils.DimensionUtils.GetDimensionSnapDistance(dtSimple) * view.Scale * distanceFromFrame;
            }
        }
        catch
        {
        }

        return distanceFromFrame;
    }

    private bool _readOnly;
    private StudsDimensioningType _studDimensioningMode;
    private FrameDimensionPositionType _positionType;
    private double _distanceFromFrame;
    private double _distanceFromFrameProjectUnits;
    private Document _doc;

    private List<ElementIdAndName> _allDimensionTypes;
    private string _dimensionTypeUID = "";
    /// <summary>
    /// -1 matches the value of ElementId.InvalidElementId, so a new rule has no dimension type.
    /// </summary>
    private long _dimensionTypeID = -1;
    private string _dimensionTypeName = "";
}
