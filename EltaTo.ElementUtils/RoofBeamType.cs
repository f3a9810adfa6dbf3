namespace EltaTo.ElementUtils
{
    /// <summary>
    /// The kinds of beam that frame a roof: rafters, hips, valleys, ridges, girders, sleepers and
    /// trimmers, and the chords and webs of a truss.
    /// </summary>
    public enum RoofBeamType
    {
        Common,
        Rafter,
        Hip,
        Valley,
        Ridge,
        Girder,
        Sleeper,
        Trimmer,
        Chord,
        TopChord,
        Web
    }
}
