/*
 * Holds how each end of a join member is extended. GetDefault returns an instance with both ends
 * at the enum's default value.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class ExtendEndsData
    {
        public ExtendEndType ExtendStart { get; set; }
        public ExtendEndType ExtendEnd { get; set; }


        public static ExtendEndsData GetDefault()
        {
            return new ExtendEndsData()
            {

            };
        }
    }
}
