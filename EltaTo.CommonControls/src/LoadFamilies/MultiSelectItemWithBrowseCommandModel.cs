/*
 * A multi-select item whose value is a folder path that the user picks through a browse command.
 * Choosing a folder updates the item and its captions and raises notifications for the bound view.
 * Members marked XmlIgnore stay out of XML serialization, so a deserialized instance keeps its
 * initializer caption.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ac.Mui;
using Ac.Mui.AddedResxClasses;
using Autodesk.Revit.DB;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class MultiSelectItemWithBrowseCommandModel : MultiSelectItemModel<string>
    {
        private RelayCommand _browseCommand;

        [XmlIgnore]
        public RelayCommand BrowseCommand
        {
            get
            {
                if (_browseCommand == null)
                {
                    // Created once on first access and then cached, so every binding shares the
                    // same command.
                    _browseCommand = new RelayCommand((x =>
                    {
                        var path = BrowseForFile();

                        // A cancelled dialog returns null and leaves every property unchanged.
                        if (path != null)
                        {
                            Item = path;
                            DisplayName = path;
                            DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogName");

                            OnPropertyChanged(nameof(Item));
                            OnPropertyChanged(nameof(DisplayName));
                            // Raised by name because no Opacity member is declared here; the view
                            // re-reads it after a path is set.
                            OnPropertyChanged("Opacity");

                            OnPropertyChanged(nameof(DisplayColumnCaption));
                        }
                    }));
                }

                return _browseCommand;
            }
        }

        [XmlIgnore]
        public string SelectColumnCaption { get; set; }

        private string BrowseForFile()
        {
            var fileDialog = new FolderBrowserDialog();

            // The dialog opens at the current path only when that directory exists; otherwise it
            // uses its default start.
            if (Directory.Exists(Item))
            {
                fileDialog.SelectedPath = Item;
            }

            var result = fileDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                return fileDialog.SelectedPath;
            }

            return null;
        }

        [XmlIgnore]
        public string DisplayColumnCaption { get; set; }  = Localization.GetString("globalCaptionCompanyCatalogNameEmpty");
    }
}
