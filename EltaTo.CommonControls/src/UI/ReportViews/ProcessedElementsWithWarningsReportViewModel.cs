/*
 * View model for a processed-elements report: it carries a title, a total count, a
 * without-warnings count and a with-warnings count with their labels, a column header and a list
 * of per-item rows. Label properties fall back to localized strings, either lazily in a getter
 * when the field is blank or eagerly in field initializers. The constructor overrides a label only
 * when the caller passes non-blank text. Every property is written through SetProperty from the
 * base class.
 */
using EltaTo.Wpf.Extensions.Base;
using System.Collections.Generic;
using System.Windows;

namespace EltaTo.CommonControls.UI.ReportViews;

public class ProcessedElementsWithWarningsReportViewModel : ViewModelBaseWithUIValidation
{
    private string _reportGeneralResultTitle;
    public string ReportGeneralResultTitle
    {
        get { return _reportGeneralResultTitle; }
        set { SetProperty(ref _reportGeneralResultTitle, value); }
    }

    /// <summary>
    /// The constructor does not set this, so it starts as the enum's zero value,
    /// Visibility.Visible, until a caller changes it.
    /// </summary>
    private Visibility _reportGeneralResultVisibility;
    public Visibility ReportGeneralResultVisibility
    {
        get { return _reportGeneralResultVisibility; }
        set { SetProperty(ref _reportGeneralResultVisibility, value); }
    }

    private string _totalCountLabel;
    public string TotalCountLabel
    {
        get
        {
            // Lazy fallback: a blank field, including one set to whitespace through the setter, is
            // replaced on the next read by the localized labelTotalCount text; the getter writes
            // the field directly, not through SetProperty.
            if (string.IsNullOrWhiteSpace(_totalCountLabel))
                _totalCountLabel = Ac.Mui.Localization.GetString("labelTotalCount", "Total Count");
            return _totalCountLabel;
        }
        set { SetProperty(ref _totalCountLabel, value); }
    }

    private string _withoutWarningsLabel;
    public string WithoutWarningsLabel
    {
        get
        {
            // Same lazy fallback as TotalCountLabel, using the labelWithoutWarnings key.
            if (string.IsNullOrWhiteSpace(_withoutWarningsLabel))
                _withoutWarningsLabel = Ac.Mui.Localization.GetString("labelWithoutWarnings", "Without warnings");
            return _withoutWarningsLabel;
        }
        set { SetProperty(ref _withoutWarningsLabel, value); }
    }

    private string _withWarningsLabel;
    public string WithWarningsLabel
    {
        get
        {
            // Same lazy fallback, using the labelWithWarnings key.
            if (string.IsNullOrWhiteSpace(_withWarningsLabel))
                _withWarningsLabel = Ac.Mui.Localization.GetString("labelWithWarnings", "With warnings");
            return _withWarningsLabel;
        }
        set { SetProperty(ref _withWarningsLabel, value); }
    }

    private int _totalCount;
    public int TotalCount
    {
        get { return _totalCount; }
        set { SetProperty(ref _totalCount, value); }
    }

    private int _okCount;
    public int OkCount
    {
        get { return _okCount; }
        set { SetProperty(ref _okCount, value); }
    }

    private int _warningCount;
    public int WarningCount
    {
        get { return _warningCount; }
        set { SetProperty(ref _warningCount, value); }
    }

    /// <summary>
    /// The field initializer runs localization for every new instance, before the constructor body
    /// can override the value with a non-blank argument.
    /// </summary>
    private string _itemDescriptionColumnName = Ac.Mui.Localization.GetString("labelName", "Name");
    public string ItemDescriptionColumnName
    {
        get { return _itemDescriptionColumnName; }
        set { SetProperty(ref _itemDescriptionColumnName, value); }
    }

    /// <summary>
    /// A trailing colon is appended to whatever GetString returns, so the bound text carries its
    /// own separator.
    /// </summary>
    private string _labelReviewWarnings = Ac.Mui.Localization.GetString("labelReviewWarnings") + ":";
    public string LabelReviewWarnings
    {
        get { return _labelReviewWarnings; }
        set { SetProperty(ref _labelReviewWarnings, value); }
    }

    /// <summary>
    /// Unlike LabelReviewWarnings, this text ends with a space instead of a colon.
    /// </summary>
    private string _labelwarnings = Ac.Mui.Localization.GetString("labelwarnings") + " ";
    public string Labelwarnings
    {
        get { return _labelwarnings; }
        set { SetProperty(ref _labelwarnings, value); }
    }

    private List<SimpleReportItemViewModel> _items;
    /// <summary>
    /// The list reference is stored as given; List&lt;T&gt; raises no collection-change events, so
    /// items added after construction are not announced through SetProperty.
    /// </summary>
    public List<SimpleReportItemViewModel> Items
    {
        get { return _items; }
        set { SetProperty(ref _items, value); }
    }

    public ProcessedElementsWithWarningsReportViewModel(string reportGeneralResultTitle,
        string totalCountLabel, string withoutWarningsLabel, string withWarningsLabel,
        int totalCount, int okCount, int warningCount, string itemDescriptionColumnName,
        List<SimpleReportItemViewModel> items)
    {
        // The title is taken even when null or blank, and the counts are stored unchecked, so
        // totalCount 10 with okCount 7 and warningCount 2 is kept as passed.
        ReportGeneralResultTitle = reportGeneralResultTitle;
        if (!string.IsNullOrWhiteSpace(totalCountLabel))
            TotalCountLabel = totalCountLabel;
        if (!string.IsNullOrWhiteSpace(withoutWarningsLabel))
            WithoutWarningsLabel = withoutWarningsLabel;
        if (!string.IsNullOrWhiteSpace(withWarningsLabel))
            WithWarningsLabel = withWarningsLabel;
        TotalCount = totalCount;
        OkCount = okCount;
        WarningCount = warningCount;
        if (!string.IsNullOrWhiteSpace(itemDescriptionColumnName))
            ItemDescriptionColumnName = itemDescriptionColumnName;
        Items = items;
    }
}
