/*
 * Holds the five mark strings plus a wood grade, used to seed StudMarkParameters entries, and can
 * write them onto a Revit element's parameters by name through FramingParameterUtils.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark
{
    public class MarkParameters
    {
        public string FramingMember { get; set; }

        public string FramingMemberDescription { get; set; }

        public string FramingMemberType { get; set; }

        public string FramingMemberMark { get; set; }

        public string CncConfiguration { get; set; }

        /// <summary>
        /// Neither constructor sets it, so entries seeded from these values carry an empty wood
        /// grade.
        /// </summary>
        public string FmWoodGrade { get; set; } = string.Empty;

        public MarkParameters()
        {
        }

        public MarkParameters(string framingMember, string framingMemberDescription, string framingMemberType, string framingMemberMark, string cncConfiguration = "")
        {
            FramingMember = framingMember;
            FramingMemberDescription = framingMemberDescription;
            FramingMemberType = framingMemberType;
            FramingMemberMark = framingMemberMark;
            CncConfiguration = cncConfiguration;
        }

        /// <summary>
        /// Writes the five strings to the element parameters named below. FM Wood Grade is written
        /// only when applyFmWoodGrade is true; otherwise it is not touched.
        /// </summary>
        public void Apply(Element element, bool applyFmWoodGrade = false)
        {
            FramingParameterUtils.SetParameterValue(element, "Framing Member", FramingMember);
            FramingParameterUtils.SetParameterValue(element, "Framing Member Description", FramingMemberDescription);
            FramingParameterUtils.SetParameterValue(element, "Framing Member Mark", FramingMemberMark);
            FramingParameterUtils.SetParameterValue(element, "Framing Member Type", FramingMemberType);
            FramingParameterUtils.SetParameterValue(element, "CNC Configuration", CncConfiguration);

            if (applyFmWoodGrade)
            {
                FramingParameterUtils.SetParameterValue(element, "FM Wood Grade", FmWoodGrade);
            }
        }
    }
}
