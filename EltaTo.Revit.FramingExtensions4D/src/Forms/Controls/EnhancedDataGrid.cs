/*
 * Extends the WPF DataGrid so column widths persist between sessions through an XML file handled
 * by the application-data helper. On Loaded, the saved ColumnInfo list is read and applied, and
 * width listeners are attached to each column. On Unloaded, the listeners are detached and the
 * current list is written back. Column reorders, and a mouse-up after a width change, take a fresh
 * snapshot into ColumnInfo; updatingColumnInfo guards each snapshot so it is not applied back onto
 * the grid. ColumnInfo binds two-way by default, so bound sources receive each snapshot.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Controls;

internal class EnhancedDataGrid : DataGrid
{
    /// <summary>
    /// Read when the grid loads and unloads, so a different Filename must be set before Loaded
    /// fires.
    /// </summary>
    private string _FILENAME = "ShopDrawingsColumnSize.xml";
    /// <summary>
    /// Set by the width listener and cleared on the next left mouse-up, so a drag that fires many
    /// width changes produces a single snapshot.
    /// </summary>
    private bool inWidthChange;
    /// <summary>
    /// True only inside UpdateColumnInfo, so the change callback and OnItemsSourceChanged skip
    /// reapplying a list that was just read from the grid.
    /// </summary>
    private bool updatingColumnInfo;

    public static readonly DependencyProperty ColumnInfoProperty
        = DependencyProperty.Register("ColumnInfo",
            typeof(ObservableCollection<ColumnInfo>),
            typeof(EnhancedDataGrid),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                ColumnInfoChangedCallback));

    private static void ColumnInfoChangedCallback(DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs e)
    {
        var dataGrid = (EnhancedDataGrid)dependencyObject;
        if (!dataGrid.updatingColumnInfo)
            dataGrid.ColumnInfoChanged();
    }

    protected override void OnInitialized(EventArgs e)
    {
        // Track changes to column widths
        EventHandler widthPropertyChangedHandler = (sender, x) => inWidthChange = true;
        var widthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty,
            typeof(DataGridColumn));

        Loaded += (sender, x) =>
        {
            try
            {
                var columnInfo
                    = (ObservableCollection<ColumnInfo>)AppDomainUtils.ApplicationData
                        .DeserializeXml(typeof(ObservableCollection<ColumnInfo>), Filename);

                // Assigning a non-null list goes through ColumnInfoChangedCallback, which applies
                // the saved widths. A missing or unreadable file leaves ColumnInfo as it was.
                if (columnInfo != null) ColumnInfo = columnInfo;
            }
            catch
            {
                //ignored
            }

            // Monitor width changes for each column
            foreach (var column in Columns)
                widthPropertyDescriptor.AddValueChanged(column, widthPropertyChangedHandler);
        };

        Unloaded += (sender, x) =>
        {
            // Unsubscribe your event handler
            foreach (var column in Columns)
                widthPropertyDescriptor.RemoveValueChanged(column, widthPropertyChangedHandler);

            try
            {
                AppDomainUtils.ApplicationData.SerializeXml(ColumnInfo, Filename);
            }
            catch
            {
                //ignored
            }
        };


        base.OnInitialized(e);
    }

    protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
        base.OnItemsSourceChanged(oldValue, newValue);
        // Reapplies the stored widths whenever the items source is replaced, unless a snapshot is
        // in progress.
        if (ColumnInfo != null && !updatingColumnInfo)
            ColumnInfoChanged();
    }

    public ObservableCollection<ColumnInfo> ColumnInfo
    {
        get => (ObservableCollection<ColumnInfo>)GetValue(ColumnInfoProperty);
        set => SetValue(ColumnInfoProperty, value);
    }

    public string Filename
    {
        get => _FILENAME;
        set => _FILENAME = value;
    }

    private void UpdateColumnInfo()
    {
        updatingColumnInfo = true;
        // Entries follow the order of the Columns collection; each entry records its own
        // DisplayIndex.
        ColumnInfo = new ObservableCollection<ColumnInfo>(Columns.Select(x => new ColumnInfo(x)));
        updatingColumnInfo = false;
    }

    protected override void OnColumnReordered(DataGridColumnEventArgs e)
    {
        UpdateColumnInfo();
        base.OnColumnReordered(e);
    }

    protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
    {
        if (inWidthChange)
        {
            inWidthChange = false;
            UpdateColumnInfo();
        }

        base.OnPreviewMouseLeftButtonUp(e);
    }

    private void ColumnInfoChanged()
    {
        try
        {
            ((CollectionView)Items).SortDescriptions.Clear();
            // Saved entries are matched to columns by Header.Equals, so headers need stable,
            // comparable values. Entries without a matching column, and columns without an entry,
            // are left alone.
            foreach (var column in ColumnInfo)
            {
                var gridColumn = Columns.Where(x => column.Header.Equals(x.Header)).FirstOrDefault();
                if (gridColumn != null)
                    column.Apply(gridColumn, Columns.Count, ((CollectionView)Items).SortDescriptions);
            }
        }
        catch
        {
        }
    }
}

public struct ColumnInfo
{
    public object Header;
    public double WidthValue;
    public DataGridLengthUnitType WidthType;
    public int DisplayIndex;

    /// <summary>
    /// WidthValue takes the rendered DisplayValue together with the declared unit type. For
    /// example, a Pixel column dragged to 150 stores 150 and Pixel.
    /// </summary>
    public ColumnInfo(DataGridColumn column)
    {
        Header = column.Header;
        WidthValue = column.Width.DisplayValue;
        WidthType = column.Width.UnitType;
        DisplayIndex = column.DisplayIndex;
    }


    public void Apply(DataGridColumn column, int gridColumnCount, SortDescriptionCollection sortDescriptions)
    {
        // Rebuilds the width from the stored value and unit, e.g. 150 with Pixel gives a 150-pixel
        // column.
        column.Width = new DataGridLength(WidthValue, WidthType);
    }
}
