using System.IO;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// Keeps the formulas of a selected-parameters file in a file of its own beside it: "sp_Walls.xml"
    /// has its formulas in "sp_Walls_formulas.xml". When the parameters file is copied, moved or
    /// saved under a configuration, its formulas go with it.
    /// </summary>
    public class FormulasController
    {
        public const string FormulasFileSuffix = "_formulas.xml";

        public FormulasForParameters AvailableFormulasForParameters;

        /// <summary>
        /// The formulas file that belongs to a selected-parameters file.
        /// </summary>
        public static string GetFormulasFileName(string selectedParametersFile)
        {
            return Path.Combine(Path.GetDirectoryName(selectedParametersFile) ?? string.Empty, Path.GetFileNameWithoutExtension(selectedParametersFile) + FormulasFileSuffix);
        }

        /// <summary>
        /// Reads the formulas of the working selected-parameters file (a name in the application
        /// data folder); none stored gives empty formulas.
        /// </summary>
        public void OpenFormulasByCurrentSelectedParametersFile(string selectedParametersFileName)
        {
            string path = GetFormulasFileName(ApplicationData.GetFileName(selectedParametersFileName, false));
            AvailableFormulasForParameters = ApplicationData.DeserializeXmlFromPath(typeof(FormulasForParameters), path) as FormulasForParameters
                                             ?? new FormulasForParameters();
        }

        public void SaveFormulas(string selectedParametersFileName)
        {
            if (AvailableFormulasForParameters != null)
            {
                ApplicationData.SerializeXmlWithPath(AvailableFormulasForParameters, GetFormulasFileName(ApplicationData.GetFileName(selectedParametersFileName, false)));
            }
        }

        /// <summary>
        /// Gives the target parameters file (full path) the formulas of the source one; a source
        /// without formulas leaves the target without formulas too.
        /// </summary>
        public void CopyFormulasFilesBySelectedParametersFile(string sourceSelectedParametersFile, string targetSelectedParametersFile)
        {
            string source = GetFormulasFileName(sourceSelectedParametersFile);
            string target = GetFormulasFileName(targetSelectedParametersFile);
            if (File.Exists(source))
            {
                File.Copy(source, target, true);
            }
            else if (File.Exists(target))
            {
                File.Delete(target);
            }
        }

        /// <summary>
        /// Stores the working formulas with a saved configuration's parameters file.
        /// </summary>
        public void CopyFormulasToApropriateConfigurationBySelectedParametersFile(string selectedParametersFile, string configurationSelectedParametersFile)
        {
            CopyFormulasFilesBySelectedParametersFile(selectedParametersFile, configurationSelectedParametersFile);
        }

        /// <summary>
        /// Moves the formulas along with a renamed parameters file.
        /// </summary>
        public void MoveFileBySelectedParametersFile(string sourceSelectedParametersFile, string targetSelectedParametersFile)
        {
            CopyFormulasFilesBySelectedParametersFile(sourceSelectedParametersFile, targetSelectedParametersFile);
            string source = GetFormulasFileName(sourceSelectedParametersFile);
            if (File.Exists(source))
            {
                File.Delete(source);
            }
        }
    }
}
