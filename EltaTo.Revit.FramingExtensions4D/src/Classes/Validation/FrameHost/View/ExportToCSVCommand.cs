/*
 * Exports one of three report lists to a CSV file that the user picks. Two flags choose the source
 * in a fixed priority: ExportArea first, then ExportCompoundStructure, otherwise the general
 * validation results. The same order decides CanExecute, the suggested file name, and which
 * CsvHelper class map is registered before writing. The WPF command is created lazily on first
 * access and is enabled only when the chosen list has items.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using CsvHelper;
using CsvHelper.Configuration;
using Microsoft.Win32;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public class ExportToCSVCommand
    {
        /// <summary>
        /// These public fields must be set by the caller before export. ProjectName reads Doc, and
        /// the area map is built from it.
        /// </summary>
        public IEnumerable<IValidationResultBase> ValidationItems;
        public IEnumerable<AreaReportLine> AreaItems;
        public CompoundStructureReportVm CompoundStructure { get; set; }
        public bool ExportArea;
        public bool ExportCompoundStructure;
        public Document Doc;
        public string ProjectName => Doc.GetProjectNameOrTitle();
        private ICommand _exportToCSV;

        public ICommand ExportToCsv
        {
            get
            {
                // Created on first read and cached; the setter can replace it.
                return _exportToCSV ??= new RelayCommandWithRS(
                    param => { ExportToCSV(); },
                    param => { return CanExecute(); });
            }
            set => _exportToCSV = value;
        }

        /// <summary>
        /// Example: with both flags true, only AreaItems decides whether the command is enabled,
        /// matching the export branch.
        /// </summary>
        private bool CanExecute()
        {
            if (ExportArea)
            {
                return AreaItems?.Any() == true;
            }
            else if (ExportCompoundStructure)
            {
                return CompoundStructure?.Items?.Any() == true;
            }
            else
            {
                return ValidationItems?.Any() == true;
            }
        }

        public void ExportToCSV()
        {
            try
            {
                // Example: a project named "Tower" with ExportCompoundStructure set suggests
                // "Tower - Layers" with the .csv extension.
                var saveFileDialog = new SaveFileDialog();
                if (ExportArea)
                {
                    saveFileDialog.FileName = ProjectName + " - Areas";
                }
                else if (ExportCompoundStructure)
                {
                    saveFileDialog.FileName = ProjectName + " - Layers";
                }
                else
                {
                    saveFileDialog.FileName = ProjectName + " - Validation";
                }

                saveFileDialog.DefaultExt = ".csv";
                saveFileDialog.Filter = "CSV Documents (.csv)|*.csv";
                if (saveFileDialog.ShowDialog() == true)
                {
                    // false opens the file for overwrite, not append. The CsvWriter is disposed
                    // before the StreamWriter, since using declarations dispose in reverse order.
                    using var streamWriter = new StreamWriter(saveFileDialog.FileName, false);
                    using var textWriter = new CsvWriter(streamWriter);
                    if (ExportArea)
                    {
                        // The class map decides which columns are written; the area map also
                        // receives the document.
                        textWriter.Configuration.RegisterClassMap(new AreaReportLineMap(Doc));
                        textWriter.WriteRecords(AreaItems);
                    }
                    else if (ExportCompoundStructure)
                    {
                        textWriter.Configuration.RegisterClassMap(new CompoundStructureLayerValidationResultBaseMap());
                        textWriter.WriteRecords(CompoundStructure.Items);
                    }
                    else
                    {
                        textWriter.Configuration.RegisterClassMap(new IValidationResultBaseMap());
                        textWriter.WriteRecords(ValidationItems);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, such as an IO error, is only shown to the user as its message;
                // nothing is rethrown.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
