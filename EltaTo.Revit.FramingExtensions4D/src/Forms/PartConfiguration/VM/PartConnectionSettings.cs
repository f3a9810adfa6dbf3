/*
 * Holds the options for how one sheathing part connects at a join: extension, gap, split position
 * and flags. It also holds a caption that is not serialized. A split can be set by stud number or
 * by an offset from the end, and the stud number takes precedence.
 */
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

public class PartConnectionSettings : UiGroupCaption
{
    /// <summary>
    /// XmlIgnore keeps the caption out of XML serialization, so after loading it stays empty until
    /// an InitDisplayAttributes call sets it again.
    /// </summary>
    [XmlIgnore]
    public string DisplayName { get; set; } = "";

    public double PartExtension { get; set; }

    private int _splitAtStudPossition = 0;

    /// <summary>
    /// Zero means no split at a stud. Any other value turns on the stud-number split and disables
    /// the offset field.
    /// </summary>
    public int SplitAtStudPossition
    {
        get => _splitAtStudPossition;
        set
        {
            _splitAtStudPossition = value;
            // Only this property raises a change notification, for the derived enabled flag, so
            // the interface can grey out the offset input when a stud number is entered.
            OnPropertyChanged(nameof(IsSplitWithOffsetFromEndEnabled));
        }
    }

    public double Gap { get; set; }

    public bool BuildInPlace { get; set; }

    public bool ConnectToLinkedWall { get; set; }

    public bool Excluded { get; set; }

    public double SplitWithOffsetFromEnd { get; set; }

    public bool IsSplitWithOffsetFromEndEnabled => !HasPreDefinedSplitPositionByStudNumber();

    public bool HasPreDefinedSplitPositionByStudNumberOrOffset()
    {
        return HasPreDefinedSplitPositionByStudNumber() || HasPreDefinedSplitPositionWithOffsetFromEnd();
    }

    /// <summary>
    /// Any value other than zero counts, including negative numbers.
    /// </summary>
    public bool HasPreDefinedSplitPositionByStudNumber()
    {
        return SplitAtStudPossition != 0;
    }

    /// <summary>
    /// The offset counts only when no stud number is set and the offset passes
    /// IsMoreAndNotEqual(0). For example, stud 2 with offset 150 gives false here but true from the
    /// stud check, and stud 0 with offset 150 gives true.
    /// </summary>
    public bool HasPreDefinedSplitPositionWithOffsetFromEnd()
    {
        return !HasPreDefinedSplitPositionByStudNumber() && SplitWithOffsetFromEnd.IsMoreAndNotEqual(0);
    }
}
