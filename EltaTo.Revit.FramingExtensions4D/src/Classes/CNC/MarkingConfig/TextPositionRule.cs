/*
 * Describes where and how a marking text is placed: font size, placement, offset, a BTL yes/no
 * choice, vertical and horizontal position, text height and cross offset. Five properties raise
 * PropertyChanged through OnPropertyChanged on every set. TextFontSize, TextPlacement and
 * TextPositionOffset are plain get/set and notify nothing, so a bound view does not see changes to
 * them made from code.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

public class TextPositionRule
    : INotifyPropertyChanged
{
    #region Private

    private FontSizeEnumerationType _textFontSize = FontSizeEnumerationType.Small;
    /// <summary>
    /// These backing values are public auto-properties, unlike the private fields beside them; the
    /// wrapper properties further down add change notification on top.
    /// </summary>
    public BtlMarkingTextYesNo _textYesNoBtl { get; set; } = BtlMarkingTextYesNo.No;
    private TextPositioningType _textPlacement = TextPositioningType.End;
    /// <summary>
    /// The default lengths are 25.0, 1.0 and 0.0 passed through Utils.ConvertCm2Feet, so the stored
    /// doubles are that method's results rather than the literal numbers.
    /// </summary>
    private double _textPositionOffset = Utils.ConvertCm2Feet(25.0);
    public BtlMarkingVerticalPosition _verticalPositionBtl { get; set; } = BtlMarkingVerticalPosition.Center;
    public BtlMarkingHorizontalPosition _horizontalPositionBtl { get; set; } = BtlMarkingHorizontalPosition.Right;
    public double _heightOfText { get; set; } = Utils.ConvertCm2Feet(1.0);
    public double _textCrossMeasOffset { get; set; } = Utils.ConvertCm2Feet(0.0);

    #endregion

    #region Text Settings

    public FontSizeEnumerationType TextFontSize
    {
        get => _textFontSize;
        set => _textFontSize = value;
    }

    public TextPositioningType TextPlacement
    {
        get => _textPlacement;
        set => _textPlacement = value;
    }

    /// <summary>
    /// Отстояние според дефиниция на BtlMarking
    /// </summary>
    public double TextPositionOffset
    {
        get => _textPositionOffset;
        set => _textPositionOffset = value;
    }

    public BtlMarkingTextYesNo TextYesNoBtl
    {
        get => _textYesNoBtl;
        set
        {
            _textYesNoBtl = value;
            OnPropertyChanged("TextYesNoBtl");
        }
    }

    public BtlMarkingVerticalPosition VerticalPositionBtl
    {
        get => _verticalPositionBtl;
        set
        {
            _verticalPositionBtl = value;
            OnPropertyChanged(nameof(VerticalPositionBtl));
        }
    }

    public BtlMarkingHorizontalPosition HorizontalPositionBtl
    {
        get => _horizontalPositionBtl;
        set
        {
            _horizontalPositionBtl = value;
            OnPropertyChanged(nameof(HorizontalPositionBtl));
        }
    }

    public double HeightOfText
    {
        get => _heightOfText;
        set
        {
            _heightOfText = value;
            OnPropertyChanged(nameof(HeightOfText));
        }
    }

    public double TextCrossMeasOffset
    {
        get => _textCrossMeasOffset;
        set
        {
            _textCrossMeasOffset = value;
            OnPropertyChanged(nameof(TextCrossMeasOffset));
        }
    }

    #endregion

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Copies the event to a local first, so a handler removed on another thread between the null
    /// check and the call cannot cause a null reference; with no subscribers nothing happens.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
        PropertyChangedEventHandler handler = PropertyChanged;
        if (handler != null) handler(this, new PropertyChangedEventArgs(name));
    }

    #endregion
}
