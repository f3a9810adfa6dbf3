/*
 * Builds the summary figures for the report from the logger's static state: the configuration
 * name, the project name, and counts of total, warning and ok elements. All of this happens once
 * in the constructor. The constructor then removes successfully inserted items from the list it
 * shares with the logger.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem;

public class SmartDetailsErrorLogerVM
{
    /// <summary>
    /// Takes the logger's list reference when the view model is created, so the RemoveAll at the
    /// end also changes the logger's list.
    /// </summary>
    public List<SmartDetailsErrorLogItem> LogItems = SmartDetailsErrorLoger.LogItems;
    private string projectName = "";
    private string sdcName = "-Various-";
    /// <summary>
    /// These starting values hold only when LogItems is null. Otherwise the constructor overwrites
    /// them.
    /// </summary>
    private int totalElementCount = 6;
    private int warningCount = 3;
    private int okCount = 1;

    public SmartDetailsErrorLogerVM()
    {
        if (LogItems != null)
        {
            SDCName = SmartDetailsErrorLoger.SDCName;
            // The distinct check runs only when more than one name was recorded. For example,
            // names A, A reduce to one and keep the logger's SDCName, while A, B show "-Various-".
            if (SmartDetailsErrorLoger.SDCNames.Count > 1)
            {
                SmartDetailsErrorLoger.SDCNames = SmartDetailsErrorLoger.SDCNames.Distinct().ToList();
                if (SmartDetailsErrorLoger.SDCNames.Count > 1)
                {
                    SDCName = "-Various-";
                }
            }

            // Uses the document title of the first item that has a non-blank one.
            var itemWithProjectName = LogItems.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.GetProjectName()) == false);
            if (itemWithProjectName != null)
            {
                ProjectName = itemWithProjectName.GetProjectName();
            }

            var logItems = SmartDetailsErrorLoger.LogItems;
            List<long> detailedInfoIds = new List<long>();
            var collection = logItems.FindAll(x =>
                x.TypeOfLogItem == SDReportItemType.Error
                || x.TypeOfLogItem == SDReportItemType.MassCalculatingError);
            foreach (SmartDetailsErrorLogItem logItem in logItems)
            {
                // Find returns 0 when no id matches, which is the cue to add the id. This keeps
                // each element id once.
                if (detailedInfoIds.Find(x => x == logItem.ElementIdInteger) == 0)
                {
                    detailedInfoIds.Add(logItem.ElementIdInteger);
                }
            }

            // Holds the number of distinct elements across all items, e.g.
            // 5 elements with 2 failing give 5 total, 2 warnings and 3 ok.
            TotalElementCount = detailedInfoIds.Count;

            detailedInfoIds = new List<long>();
            // Only Error and MassCalculatingError items count toward warnings. Each element still
            // counts once, however many such items it has.
            foreach (SmartDetailsErrorLogItem logItem in collection)
            {
                if (detailedInfoIds.Find(x => x == logItem.ElementIdInteger) == 0)
                {
                    detailedInfoIds.Add(logItem.ElementIdInteger);
                }
            }

            WarningCount = detailedInfoIds.Count;

            OkCount = TotalElementCount - WarningCount;
            // Runs after the counts, so successfully inserted elements still count in the total
            // and in the ok figure.
            LogItems.RemoveAll(x => x.TypeOfLogItem == SDReportItemType.SuccessfulyInserted);
        }
    }

    public string ProjectName
    {
        get
        {
            return projectName;
        }

        set
        {
            projectName = value;
        }
    }


    public string SDCName
    {
        get
        {
            return sdcName;
        }

        set
        {
            sdcName = value;
        }
    }

    public int TotalElementCount
    {
        get
        {
            return totalElementCount;
        }

        set
        {
            totalElementCount = value;
        }
    }

    public int WarningCount
    {
        get
        {
            return warningCount;
        }

        set
        {
            warningCount = value;
        }
    }

    public int OkCount
    {
        get
        {
            return okCount;
        }

        set
        {
            okCount = value;
        }
    }
}
