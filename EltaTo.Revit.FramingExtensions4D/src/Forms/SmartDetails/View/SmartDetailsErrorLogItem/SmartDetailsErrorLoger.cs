/*
 * Gathers report items in a static list shared across a run and shows them in a SmartDetailsReport
 * dialog. The expected order is: Init clears the list and the configuration names. InitCurrent
 * sets the element that the simpler Log overloads attach to each item. InitCurrentSDCName records
 * each configuration name. The Log overloads then add items, and ShowReport or
 * ShowReportIfHasAnyItems sorts them by view name and opens the modal dialog. Every logging call
 * swallows exceptions, so a failed log never stops the caller. SmartDetailsErrorLogerVM reads the
 * same static fields.
 */
using Autodesk.Revit.DB;
using EltaTo.CommonControls;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Utilities.Extensions;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem;

public static class SmartDetailsErrorLoger
{
    /// <summary>
    /// Replaced rather than cleared by InitResetLogItems and the sort steps. Any code that copied
    /// the old reference keeps the old list.
    /// </summary>
    public static List<SmartDetailsErrorLogItem> LogItems = new List<SmartDetailsErrorLogItem>();
    public static Element MainElement;
    /// <summary>
    /// "-Various-" is the label used when no single configuration name applies.
    /// </summary>
    public static string SDCName = "-Various-";
    /// <summary>
    /// Every recorded name goes in here, duplicates included. The view model reduces the list to
    /// distinct names.
    /// </summary>
    public static List<string> SDCNames = new List<string>();

    public static void Init()
    {
        InitResetLogItems();
        SDCName = "-Various-";
        SDCNames = new List<string>();
    }

    public static void InitResetLogItems()
    {
        LogItems = new List<SmartDetailsErrorLogItem>();
    }

    public static void InitCurrent(Element mainElement)
    {
        MainElement = mainElement;
    }

    public static void InitCurrentSDCName(string sdcName)
    {
        SDCName = sdcName;
        // Calling this with two different names leads the view model to show "-Various-" instead
        // of the last name.
        SDCNames.Add(sdcName);
    }

    /// <summary>
    /// Opens the dialog only when at least one item is an Error or a MassCalculatingError.
    /// Otherwise it returns true without showing anything.
    /// </summary>
    public static bool ShowReportIfHasAnyItems()
    {
        if (LogItems.Any(logItem =>
                logItem.TypeOfLogItem == SDReportItemType.Error ||
                logItem.TypeOfLogItem == SDReportItemType.MassCalculatingError))
        {
            SortByViewName();
            SmartDetailsReport smartDetailsError =
                new SmartDetailsReport("");
            smartDetailsError.Title = "MEP Hangers Report";
            smartDetailsError.groupboxInfo.Visibility =
                System.Windows.Visibility.Visible;
            smartDetailsError.Icon =
                new BitmapImage(
                    new Uri(
                        "pack://application:,,,/Ac.Revit.SmartDetails;component/Resources/SmartConnections16.png",
                        UriKind.RelativeOrAbsolute));
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(
                smartDetailsError, "ReportWindowSettings.xml");
            // A compact fixed size is used when no item carries an element id. Otherwise only
            // minimum bounds are set, so the window can grow.
            if (LogItems.Count == 0 || LogItems.Select(x => x.ElementIdInteger).Distinct().Count() == 0)
            {
                smartDetailsError.Width = 366;
                smartDetailsError.Height = 205;
            }
            else
            {
                smartDetailsError.MinWidth = 800;
                smartDetailsError.MinHeight = 400;
            }

            smartDetailsError.ShowDialog();
            // Reads the dialog result with .Value, so a null DialogResult throws here.
            return smartDetailsError.DialogResult.Value;
        }
        else
        {
            return true;
        }
    }

    private static void SortByViewName()
    {
        try
        {
            LogItems = LogItems.OrderBy(x => x.ViewName).ToList();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Always opens the dialog, whatever kinds of items are logged. Unlike the method above, it
    /// also caps the width at 1000 and fixes the height at 400.
    /// </summary>
    public static bool ShowReport()
    {
        SortByViewName();
        SmartDetailsReport smartDetailsError =
            new SmartDetailsReport("");
        smartDetailsError.Title = "MEP Hangers Report";

        smartDetailsError.Icon =
            new BitmapImage(
                new Uri(
                    "pack://application:,,,/Ac.Revit.SmartDetails;component/Resources/SmartConnections16.png",
                    UriKind.RelativeOrAbsolute));
        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(
            smartDetailsError, "ReportWindowSettings.xml");
        if (LogItems.Count == 0 || LogItems.Select(x => x.ElementIdInteger).Distinct().Count() == 0)
        {
            smartDetailsError.Width = 366;
            smartDetailsError.Height = 205;
        }
        else
        {
            smartDetailsError.MinWidth = 800;
            smartDetailsError.MaxWidth = 1000;
            smartDetailsError.MinHeight = 400;
            smartDetailsError.MaxHeight = 400;
        }

        smartDetailsError.ShowDialog();
        return smartDetailsError.DialogResult.Value;
    }

    /// <summary>
    /// Collapses items that share a rule name, message and view name, keeping the first of each,
    /// then sorts them by view name.
    /// </summary>
    private static void PrepareForReport()
    {
        try
        {
            LogItems = LogItems.Distinct(new SmartDetailsErrorLogItemComparer()).ToList();
            LogItems = LogItems.OrderBy(x => x.ViewName).ToList();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Attaches MainElement, so InitCurrent must run first. Otherwise the item is built without an
    /// element and keeps element id -1.
    /// </summary>
    public static void Log(SDReportItemType typeOfLogItem, string configurationName, SDRule currentRule)
    {
        try
        {
            string message = GetMessage(typeOfLogItem, "");

            LogItems.Add(new SmartDetailsErrorLogItem(MainElement, message, typeOfLogItem, configurationName,
                currentRule));
        }

        catch
        {
        }
    }

    /// <summary>
    /// Same as the overload above, but the item also records the view's name.
    /// </summary>
    public static void Log(SDReportItemType typeOfLogItem, Autodesk.Revit.DB.View v, string subMessage, string configurationName,
        SDRule currentRule)
    {
        try
        {
            string message = GetMessage(typeOfLogItem, subMessage);

            LogItems.Add(new SmartDetailsErrorLogItem(MainElement, message, v, typeOfLogItem, configurationName,
                currentRule));
        }

        catch
        {
        }
    }

    public static void Log(SDReportItemType typeOfLogItem, string subMessage, string configurationName,
        SDRule currentRule)
    {
        try
        {
            string message = GetMessage(typeOfLogItem, subMessage);

            LogItems.Add(new SmartDetailsErrorLogItem(MainElement, message, typeOfLogItem, configurationName,
                currentRule));
        }

        catch
        {
        }
    }


    /// <summary>
    /// For example, an Error with submessage "S" gives the localized warning, then a newline, then
    /// "S". Any other type with "S" gives just "S", because GetString returns "" for it.
    /// </summary>
    private static string GetMessage(SDReportItemType typeOfLogItem, string subMessage)
    {
        string message = GetString(typeOfLogItem);
        if (string.IsNullOrWhiteSpace(message) == false &&
            string.IsNullOrWhiteSpace(subMessage) == false)
        {
            message += "\n";
        }

        message += subMessage;
        return message;
    }

    private static string GetString(SDReportItemType typeOfLogItem)
    {
        try
        {
            if (typeOfLogItem == SDReportItemType.Error)
            {
                return Localization.GetString("warnSomeDetailsNotInserted");
            }
        }
        catch
        {
        }

        return "";
    }

    /// <summary>
    /// The error table built first is not kept. The rule name defaults to the same localized label
    /// the item constructor uses, and a new item is added only when no item already has the same
    /// configuration, rule name, message and element id.
    /// </summary>
    public static void Log(SDReportItemType reportItemType,
        Tuple<ElementId, Element, SmartDetailsErrorManager.SmartDetailsErrorReason> elementsWithMAssError,
        Element parentElement, string configurationName, string message, SDRule currentRule = null)
    {
        try
        {
            SmartDetailsErrorManager.CreateDataTableErrorMessages(elementsWithMAssError, "Warning Message",
                parentElement, currentRule);
            string ruleName = Localization.GetString("labelMassCalculating");
            if (currentRule != null)
            {
                ruleName = currentRule.RuleName;
            }


            var item = LogItems.Find(x =>
                x.ConfigurationName == configurationName && x.RuleName == ruleName &&
                x.Message == message && parentElement.Id.IntOrLong() == x.ElementIdInteger);
            if (item == null)
            {
                LogItems.Add(new SmartDetailsErrorLogItem(parentElement, message, reportItemType, configurationName,
                    currentRule));
            }
        }
        catch
        {
        }
    }


    /// <summary>
    /// The message is the localized prefix followed by cells 0 and 3 of the table's first row.
    /// Returns the new item, or null when an equal item already exists or when any step throws, for
    /// example on a table with no rows.
    /// </summary>
    public static SmartDetailsErrorLogItem Log(SDReportItemType reportItemType,
        Tuple<ElementId, Element, SmartDetailsErrorManager.SmartDetailsErrorReason> elementsWithError,
        Element parentElement, string configurationName, SDRule currentRule)
    {
        try
        {
            var errorMessagesTable = SmartDetailsErrorManager.CreateDataTableErrorMessages(elementsWithError, "Warning Message",
                parentElement, currentRule);
            string message = Localization.GetString("warnSelectedDetail");
            message += " " + errorMessagesTable.Rows[0][0].ToString() + " " + errorMessagesTable.Rows[0][3].ToString();
            var item = LogItems.Find(x =>
                x.ConfigurationName == configurationName && x.RuleName == currentRule.RuleName &&
                x.Message == message && parentElement.Id.IntOrLong() == x.ElementIdInteger);
            if (item == null)
            {
                var result = new SmartDetailsErrorLogItem(parentElement, message, reportItemType, configurationName,
                    currentRule);
                LogItems.Add(result);
                return result;
            }
        }
        catch
        {
        }

        return null;
    }
}
