namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes
{
    /// <summary>
    /// The family names of the roof framing members (rafters, hips, valleys, ridges, girders,
    /// collars, battens, sleepers, trimmers, dormer frames) and of their sort mark tag, for one
    /// unit system.
    /// </summary>
    public class RafterTypesFamilyNames
    {
        public string FAMILY_COMMON_BEAM { get; set; }

        public string FAMILY_ROOF_BEAM { get; set; }

        public string FAMILY_COMMON_RAFTER { get; set; }

        public string FAMILY_HIP_BEAM { get; set; }

        public string FAMILY_VALLEY_BEAM { get; set; }

        public string FAMILY_RIDGE_BEAM { get; set; }

        public string FAMILY_GIRDER_BEAM { get; set; }

        public string FAMILY_COLLAR_BEAM { get; set; }

        public string FAMILY_COLLAR_DOUBLE_BEAM { get; set; }

        public string FAMILY_BATTEN_BEAM { get; set; }

        public string FAMILY_SLEEPER { get; set; }

        public string FAMILY_TRIMMER { get; set; }

        public string FAMILY_DORMER_FRAME_FRONT_DOUBLE { get; set; }

        public string FAMILY_DORMER_FRAME_SIDE_MONO { get; set; }

        public string FAMILY_DORMER_FRAME_SIDE_DOUBLE { get; set; }

        public string FAMILY_FRAMING_SORT_TAG { get; set; }
    }
}
