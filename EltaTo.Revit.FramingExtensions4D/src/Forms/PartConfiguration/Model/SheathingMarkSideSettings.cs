/*
 * Pairs two SheathingMarks, one per sheathing layer on a wall side, and creates both eagerly so
 * they start with the default mark strings.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

public class SheathingMarkSideSettings
{
    private SheathingMarks _firstLayer = new SheathingMarks();
    private SheathingMarks _secondLayer = new SheathingMarks();

    public SheathingMarks FirstLayer
    {
        get => _firstLayer;
        set => _firstLayer = value;
    }

    public SheathingMarks SecondLayer
    {
        get => _secondLayer;
        set => _secondLayer = value;
    }
}
