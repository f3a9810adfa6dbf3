/*
 * Panel that lays its children out in a grid with Columns columns, filling each row from left to
 * right before moving down. Columns is a dependency property with a default of 1. Any change to it
 * invalidates measure and arrange. Measure passes the whole available size to each child. Arrange
 * places each child at the top-left of its cell at the child's desired size.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingDimensioning.UI.Controls.LayoutControls;
public class ColumnStackPanel : Panel
{
    public static DependencyProperty ColumnsProperty;

    static ColumnStackPanel()
    {
        var owner = typeof(ColumnStackPanel);
        ColumnsProperty = DependencyProperty.Register(
            "Columns", typeof(int), owner,
            new PropertyMetadata(1, ColumnsPropertyCallback),
            ColumnsPropertyValidation);
    }

    public int Columns
    {
        get { return (int)GetValue(ColumnsProperty); }
        set { SetValue(ColumnsProperty, value); }
    }

    protected override Size MeasureOverride(Size availableSize)
    {
        Size panelSize = new();
        panelSize.Width = availableSize.Width / Columns;
        panelSize.Height = availableSize.Height / ((InternalChildren.Count / Columns) + 1);
        foreach (FrameworkElement child in InternalChildren)
        {
            child.Measure(availableSize);
        }
        return availableSize;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        Size panelSize = new();
        panelSize.Width = finalSize.Width / Columns;
        // Row height is the height divided by Count / Columns + 1 using integer division. For
        // example, 5 children in 2 columns give 5/2+1 = 3 rows, so a panel 300 high gets rows of
        // 100.
        panelSize.Height = finalSize.Height / ((InternalChildren.Count / Columns) + 1);
        Point elementLocation = new();
        int counter = 0;
        foreach (FrameworkElement child in InternalChildren)
        {
            child.Arrange(new Rect(elementLocation, child.DesiredSize));
            elementLocation.X += panelSize.Width;
            // After the last column, X returns to 0 and Y moves down one row. The counter is set
            // to -1 so that the increment below brings it back to 0.
            if (counter == Columns - 1)
            {
                elementLocation.Y += panelSize.Height;
                elementLocation.X = 0;
                counter = -1;
            }
            counter++;
        }
        return finalSize;
    }

    private static void ColumnsPropertyCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is FrameworkElement element)
        {
            element.InvalidateMeasure();
            element.InvalidateArrange();
        }
    }

    private static bool ColumnsPropertyValidation(object value)
    {
        // Validation runs before a value is stored, so a value below 1 never reaches the layout
        // methods that divide by Columns.
        if ((int)value < 1)
        {
            throw new ArgumentOutOfRangeException("Rows", "Rows must be greater than 0");
        }
        return true;
    }
}
