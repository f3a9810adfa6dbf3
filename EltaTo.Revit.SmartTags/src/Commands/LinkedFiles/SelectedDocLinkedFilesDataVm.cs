/*
 * Holds the state of the linked-file selection window: one row per link, ordered by path, plus a
 * flag for the active file, all seeded from the choice saved for the host document. Every change
 * to the checks has to be followed by CheckUncheckedFiles, which keeps the error label and the OK
 * button in step. OK writes the checked names back through the repository, and select-all toggles
 * every row.
 */
namespace EltaTo.Revit.SmartTags.Commands.LinkedFiles
{
    using EltaTo.Utilities.FileUtils;
    using EltaTo.Wpf.Extensions.Base;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;

    public class SelectedDocLinkedFilesDataVm : BindableBase
    {
        private readonly Window _view;
        private readonly SelectedDocLinkedFilesRepository _selectedDocLinkedFilesRepository;
        
        public Visibility ErrorLabelVisibility { get; set; }

        /// <summary>
        /// OK is allowed exactly when the error label is hidden, that is, when at least one file is
        /// checked.
        /// </summary>
        public bool OkButtonEnabled => this.ErrorLabelVisibility == Visibility.Collapsed;

        public bool ActiveFileChecked { get;  set; }

        public string ActiveFileName { get; set; }

        public List<FileSelectorVm> FilesData { get; set; }

        public RelayCommandWithRS OkCommand { get; private set; }

        public RelayCommandWithRS SelectAllCommand { get; private set; }

        public SelectedDocLinkedFilesDataVm(Window view, SelectedDocLinkedFilesRepository selectedDocLinkedFilesRepository, List<string> linkDocPaths, string activeFileName)
        {
            this.OkCommand = new RelayCommandWithRS(this.ExecuteOkCommand);
            this.SelectAllCommand = new RelayCommandWithRS(this.ExecuteSelectAllCommand);

            this._view = view;
            this.ActiveFileName = activeFileName;
            this._selectedDocLinkedFilesRepository = selectedDocLinkedFilesRepository;
            this.FilesData = new List<FileSelectorVm>();

            // Sorting in place also reorders the caller's list, and rows appear in full-path order
            // rather than file-name order.
            linkDocPaths.Sort();
            var selectedDocumentLinkedFiles = selectedDocLinkedFilesRepository.GetSelectedDocumentLinkedFiles();
            foreach (var path in linkDocPaths)
            {
                var infoFecha = string.Empty;
                var sizeAndDate = string.Empty;

                infoFecha = FileInfoUtils.GetFileLastWriteTime(path, "yyyy/MM/dd HH:mm");
                sizeAndDate = FileInfoUtils.FileSizeFormatter.FormatSize(path);

                // A row starts checked when its bare file name is in the saved list, so two links
                // with the same name in different folders share one state.
                this.FilesData.Add(new FileSelectorVm
                {
                    FileName = Path.GetFileName(path),
                    FileChecked = selectedDocumentLinkedFiles.SelectedLinkedFiles.Contains(Path.GetFileName(path)),
                    FileInfo = $"{sizeAndDate}\n{infoFecha}"
                });
            }

            this.ActiveFileChecked =  selectedDocumentLinkedFiles.ActiveDocumentSelected;
            // Sets the starting error-label state, so the window opens with OK disabled if the
            // saved choice checks nothing.
            this.CheckUncheckedFiles();
        }

        public void CheckUncheckedFiles()
        {
            if (this.ActiveFileChecked || this.FilesData.Any(x => x.FileChecked))
            {
                this.ErrorLabelVisibility = Visibility.Collapsed;
            }
            else
            {
                this.ErrorLabelVisibility = Visibility.Visible;
            }

            this.OnPropertyChanged(nameof(this.ErrorLabelVisibility));
            this.OnPropertyChanged(nameof(this.OkButtonEnabled));
        }

        private void ExecuteOkCommand(object obj)
        {
            // Only file names are saved, in row order, together with the active-file flag.
            this._view.Close();
            var saveObj = new SelectedDocumentLinkedFiles();

            saveObj.ActiveDocumentSelected = this.ActiveFileChecked;
            saveObj.SelectedLinkedFiles = new List<string>();
            this.FilesData.ForEach(x =>
            {
                if (x.FileChecked)
                {
                    saveObj.SelectedLinkedFiles.Add(x.FileName);
                }
            });

            this._selectedDocLinkedFilesRepository.SaveSelectedDocumentLinkedFiles(saveObj);
        }

        private void ExecuteSelectAllCommand(object obj)
        {
            bool selectionValue = true;
            var filesDataCopy = this.FilesData.ToList();
            // Toggles the rows: if every row is already checked, all are cleared, otherwise all
            // are checked. For example, 2 of 3 checked makes all 3 checked, and an empty list
            // stays empty.
            selectionValue = !filesDataCopy.All(x => x.FileChecked);
            filesDataCopy.ForEach(x => x.FileChecked = selectionValue);
            // FileChecked raises no change notice, so the list itself is replaced and announced to
            // make the bound rows show the new values.
            this.FilesData = null;
            this.FilesData = filesDataCopy;
            this.OnPropertyChanged(nameof(this.FilesData));
            this.CheckUncheckedFiles();
        }

        public class FileSelectorVm : BindableBase
        {
            public bool FileChecked { get; set; }
            public string FileName { get; set; }
            public string FileInfo { get; set; }
        }
    }
}
