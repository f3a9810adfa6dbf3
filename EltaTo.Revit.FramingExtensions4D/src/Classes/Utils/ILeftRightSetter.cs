namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Sets the end flags of two neighbouring profile segments where one meets the other at a
    /// right angle.
    /// </summary>
    public interface ILeftRightSetter
    {
        void CurrentIsPerpendicularSetNext<T>(T current, T next) where T : DataClasses.Profile.ProfileSegment;

        void NextIsPerpendicularSetCurrent<T>(T current, T next) where T : DataClasses.Profile.ProfileSegment;
    }
}
