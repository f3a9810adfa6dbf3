/*
 * Holds one entry of a detail-placement report: the message, the rule and configuration, the view,
 * the element id and family/type name, plus the Revit element itself. The constructors read what
 * they can from the element and rule and swallow failures, so a partly filled item is still
 * created. The comparer counts two items as equal when their rule name, message and view name
 * match.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Utilities.Extensions;
using System.Collections.Generic;
using System.Text;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem;

public class SmartDetailsErrorLogItem
{
    private string _message = "";
    private string _viewName = "";
    private string _ruleName = "";
    /// <summary>
    /// Public field that the logger and the view model filter on to tell errors from other item
    /// kinds.
    /// </summary>
    public SDReportItemType TypeOfLogItem;
    /// <summary>
    /// Stays -1 when the element id cannot be read.
    /// </summary>
    private long _elementId = -1;
    private string _familyAndTypeName = "";

    private string _configurationName = "";

    private string _ruleDescription = "";

    public SmartDetailsErrorLogItem()
    {
    }

    /// <summary>
    /// The rule name falls back to a localized label when no rule is given. If elem is null,
    /// elem.Id throws inside the try, so the id, family/type name, configuration and description
    /// keep their defaults. The message is still set after that.
    /// </summary>
    public SmartDetailsErrorLogItem(Element elem, string message, SDReportItemType typeOfLogItem,
        string configurationName, SDRule currentRule)
    {
        TypeOfLogItem = typeOfLogItem;
        Elem = elem;
        if (currentRule != null)
        {
            _ruleName = currentRule.GetRuleName();
        }
        else
        {
            _ruleName = Localization.GetString("labelMassCalculating");
        }

        try
        {
            ElementIdInteger = elem.Id.IntOrLong();
            FamilyAndTypeName = ElementInfoUtils.GetFamilyAndTypeName(elem, false);
            ConfigurationName = configurationName;
            RuleDescription = currentRule?.Description;
        }
        catch
        {
        }

        Message = message;
    }

    /// <summary>
    /// Runs the base constructor first, then takes the view name from the View when one is passed.
    /// </summary>
    public SmartDetailsErrorLogItem(Element elem, string message, Autodesk.Revit.DB.View v, SDReportItemType typeOfLogItem,
        string configurationName, SDRule currentRule) : this(elem, message, typeOfLogItem, configurationName,
        currentRule)
    {
        V = v;
        if (V != null)
        {
            ViewName = V.Name;
        }
    }

    public SmartDetailsErrorLogItem(Element elem, string message, string viewName, SDReportItemType typeOfLogItem,
        string configurationName, SDRule currentRule) : this(elem, message, typeOfLogItem,
        configurationName, currentRule)
    {
        // Writes the backing field directly, so a null or blank name later reads as "All" through
        // the getter.
        _viewName = viewName;
    }

    private Element Elem { get; set; }

    public string Message
    {
        get
        {
            return _message;
        }

        set
        {
            _message = value;
        }
    }

    private Autodesk.Revit.DB.View V { get; set; }

    public string ViewName
    {
        get
        {
            // For example, null, "" or "  " all read as "All". This value also drives the sorting
            // and the comparer.
            if (!string.IsNullOrWhiteSpace(_viewName))
            {
                return _viewName;
            }

            return "All";
        }
        set
        {
            _viewName = value;
        }
    }


    public long ElementIdInteger
    {
        get
        {
            return _elementId;
        }
        set
        {
            _elementId = value;
        }
    }

    public string FamilyAndTypeName
    {
        get
        {
            return _familyAndTypeName;
        }
        set
        {
            _familyAndTypeName = value;
        }
    }


    public string ConfigurationName
    {
        get
        {
            return _configurationName;
        }

        set
        {
            _configurationName = value;
        }
    }

    public string RuleName
    {
        get
        {
            return _ruleName;
        }

        set
        {
            _ruleName = value;
        }
    }

    public string RuleDescription
    {
        get
        {
            return _ruleDescription;
        }

        set
        {
            _ruleDescription = value;
        }
    }

    /// <summary>
    /// Returns the stored element, or null when the item was built without one.
    /// </summary>
    public Element GetElementForShowElement()
    {
        try
        {
            return Elem;
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Returns the title of the element's document, or "" when there is no element or reading the
    /// title fails.
    /// </summary>
    public string GetProjectName()
    {
        try
        {
            if (Elem != null)
            {
                return Elem.Document.Title;
            }
        }
        catch
        {
        }

        return "";
    }
}

/// <summary>
/// GetHashCode returns 0 for every item, so they all share one bucket and Distinct decides by
/// Equals alone. A null argument throws inside the try, and Equals then returns false.
/// </summary>
public class SmartDetailsErrorLogItemComparer : IEqualityComparer<SmartDetailsErrorLogItem>
{
    public bool Equals(SmartDetailsErrorLogItem x, SmartDetailsErrorLogItem y)
    {
        try
        {
            if (x.RuleName == y.RuleName && x.Message == y.Message && x.ViewName == y.ViewName)
            {
                return true;
            }
        }
        catch
        {
        }

        return false;
    }

    public int GetHashCode(SmartDetailsErrorLogItem obj)
    {
        return 0;
    }
}
