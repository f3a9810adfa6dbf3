/*
 * Presents a grouped list of task actions and runs the chosen one through an injected executor,
 * keeping a busy flag raised while it runs. The constructor stores the executor and task provider,
 * then builds the command and the collection view. Invoking the task command sets IsExecuting to
 * true and hands the task's Execute delegate to the executor, together with a completion callback
 * that clears the flag. The UI can bind to IsExecuting to block further input while work is
 * pending.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Data;

    using Autodesk.Revit.UI;

    using EltaTo.Common.ValueProviders.Interfaces;
    using EltaTo.Revit.FramingDimensioning.Common.Executors;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Services;

    using EltaTo.Wpf.Extensions.Base;

    public class AsyncMainViewModel : ViewModelBaseForDetails
    {
        #region  Fields
        private IExecutor _asyncExecutor;
        private IProvider<IEnumerable<TaskAction>> _tasksProvider;
        private TaskAction _selectedTask;
        private ActiveViewFocuser _focuser;
        /// <summary>
        /// Backing field for IsExecuting: true from the moment a task is handed to the executor
        /// until its completion callback runs.
        /// </summary>
        private bool _isExecuting;

        #endregion

        #region  Constructor

        public AsyncMainViewModel(
            IExecutor asyncExecutor,
            IProvider<IEnumerable<TaskAction>> tasksProvider)
        {
            _asyncExecutor = asyncExecutor;
            _tasksProvider = tasksProvider;
            _focuser = new ActiveViewFocuser();

            Initialize();
        }

        #endregion
        #region Properties

        #region IEnumerable Properties

        /// <summary>
        /// Default collection view over the provided tasks, grouped so the bound list shows a
        /// header per group.
        /// </summary>
        public ICollectionView Tasks { get; set; }

        #endregion
        #region Bool Properties

        public bool IsExecuting
        {
            get => _isExecuting;

            set
            {
                _isExecuting = value;
                OnPropertyChanged(nameof(IsExecuting));
            }
        }

        #endregion
        #region Commands

        public RelayCommand TaskCommand { get; private set; }

        #endregion

        #endregion

        #region CommandMethods

        /// <summary>
        /// The flag is raised before Execute is called, so even a callback that runs during Execute
        /// leaves it false at the end.
        /// </summary>
        private void ExecuteTaskCommand(TaskAction taskAction)
        {
            IsExecuting = true;
            _asyncExecutor.Execute(taskAction.Execute, ExecutingFinished);
        }

        /// <summary>
        /// A task is passed to the executor only when the preceding step reported success;
        /// otherwise the completion callback runs directly so IsExecuting is still cleared.
        /// </summary>
        private void ViewFocusingFinished(bool success, TaskAction taskAction)
        {
            if (success)
            {
                _asyncExecutor.Execute(taskAction.Execute, ExecutingFinished);
                return;
            }

            ExecutingFinished(success);
        }

        #endregion

        #region HelperMethods

        /// <summary>
        /// Completion callback given to the executor; the success value is ignored and the busy
        /// flag is cleared in both cases.
        /// </summary>
        private void ExecutingFinished(bool success)
        {
            IsExecuting = false;
        }

        #endregion

        #region PrivateMethods

        private void Initialize()
        {
            InitializeCommands();
            InitializeCollection();
        }

        private void InitializeCommands()
        {
            TaskCommand = new RelayCommand<TaskAction>(ExecuteTaskCommand);
        }

        private void InitializeCollection()
        {
            Tasks = (CollectionView)CollectionViewSource.GetDefaultView(_tasksProvider.Provide());
            // The group key is looked up by name on each task item, so "Group" must match a public
            // property of TaskAction.
            Tasks.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
        }

        #endregion
    }
}
