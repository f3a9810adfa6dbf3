/*
 * Records a tag element's numeric id, unique id, name and configuration guid in an
 * XML-serializable form. TagId exposes TagID as an ElementId and is excluded from XML. Setting
 * TagId re-reads the unique id and name from the document stored by SetDoc.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public class ViewTagInstance
{
    private string _tagUid;
    private string _tagName;
    private Document _doc;
    /// <summary>
    /// -1 marks an instance not bound to any element, as left by the parameterless constructor or
    /// by a failed capture.
    /// </summary>
    private long _tagID = -1;

    public ViewTagInstance()
    {
    }


    /// <summary>
    /// Any exception while reading the element is swallowed, so the id stays -1 when tag is null,
    /// and fields already set before a failure are kept.
    /// </summary>
    public ViewTagInstance(Element tag)
    {
        try
        {
            TagID = tag.Id.IntOrLong();
            TagUID = tag.UniqueId;
        }
        catch
        {
        }
    }

    public ViewTagInstance(Element tag, Guid tagConfigGuid)
    {
        try
        {
            TagID = tag.Id.IntOrLong();
            TagUID = tag.UniqueId;
            TagConfigGuid = tagConfigGuid;
        }
        catch
        {
        }
    }
    
    /// <summary>
    /// When no element matches TagId, the stored unique id and name are left as they were.
    /// </summary>
    public void UpdateTypeInfo(Document doc)
    {
        try
        {

            Element tag = CollectorUtils.GetElement(doc, TagId);
            if (tag != null)
            {
                TagUID = tag.UniqueId;
                TagName = tag.Name;
            }
        }
        catch
        {
        }
    }

    public string TagName
    {
        get
        {
            return _tagName;
        }

        set
        {
            _tagName = value;
        }
    }
    public long TagID
    {
        get
        {
            return _tagID;
        }

        set
        {
            _tagID = value;
        }
    }
    public string TagUID
    {
        get
        {
            return _tagUid;
        }

        set
        {
            _tagUid = value;
        }
    }
    public Guid TagConfigGuid { get; set; }

    [XmlIgnore]
    public ElementId TagId
    {
        get
        {
            return ElementIdWrapper.Create(TagID);
        }
        set
        {
            if (value != null)
            {
                TagID = value.IntOrLong();
                UpdateTypeInfo(_doc);
            }
        }
    }

   

    public void SetDoc(Document doc)
    {
        _doc = doc;
    }
}
