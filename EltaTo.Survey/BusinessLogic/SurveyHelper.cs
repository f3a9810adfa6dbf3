// Stand-in for the user survey service the add-ins offer after a command: it is not rebuilt, no survey is asked.
namespace EltaTo.Survey.BusinessLogic
{
    /// <summary>
    /// Offers the user survey of the product after a command ran.
    /// </summary>
    public static class SurveyHelper
    {
        /// <summary>
        /// Prepares the survey after a command. No survey service is configured in this build, so
        /// nothing is offered.
        /// </summary>
        public static void InitializeSurvey()
        {
        }
    }
}
