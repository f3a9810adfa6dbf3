/*
 * Connects the custom-join tree configuration window to its repository. The base manager receives
 * a repository chosen by one fixed header-stud identity, along with a factory that wraps each
 * CustomJoinVm in a CustomJoinVmTreeWindowVM. The two repository callbacks are overridden with no
 * action.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVmConfigManager : GenericConfigManager<CustomJoinVm, CustomJoinVmTreeWindowVM>
    {
        /// <summary>
        /// The repository identity is fixed here: HeaderStud, left-to-right drawing, a standard
        /// opening and the none configuration type. So this manager always works on that one
        /// repository.
        /// </summary>
        public CustomJoinVmConfigManager(TreeConfigMainWindow form, Document doc, string activateConfiguration = "")
            : base(CustomJoinVmRepository.GetCustomJoinRepository(new CustomJoinTypeIdentity(StudType.HeaderStud,CustomJoinDrawDirection.LeftToRight,GLOBAL_STATE.IsWoodTool(),FrameOpeningType.StandardOpening,CustomJoinVmRepository.GetNoneConfigurationType(),false)),
                   x => new CustomJoinVmTreeWindowVM(x), form, doc, activateConfiguration)
        {  
        }

        /// <summary>
        /// When the repository holds no configurations, nothing is added, and the list stays as the
        /// base class received it.
        /// </summary>
        protected override void OnNoConfigurationsFound(List<CustomJoinVm> configsFromRepository)
        {
        }

        protected override void OnAllConfigurationsWasReadFromRepository(List<CustomJoinVm> configsFromRepository)
        {
            
        }
    }
}
