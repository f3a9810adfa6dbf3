/*
 * Holds CNC export settings persisted as XML in application data: which Project Information
 * parameters give the project name and the object number, plus part-naming flags and a marking
 * suffix. Open deserializes the file, can create a default instance when nothing is read, and
 * attaches the Revit document, which the value properties and the check need because Doc is not
 * serialized. FillAvailableParametersFromProjectInfo lists the document's text parameters sorted
 * by name and re-points both selections to matching entries of that list.
 * CheckIfProjectInformationAvailableAndParametersAreSetAndExist returns true only when both chosen
 * parameters exist and hold non-blank values; in other cases it shows a localized message and
 * returns false.
 */
using Autodesk.Revit.DB;
using EltaTo.Repository.Base;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.CollectionExtensions;
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities;
using EltaTo.Utilities.Comparers;
using Ac.Mui;
using System.Windows.Forms;
using System.Linq;
using System;

namespace EltaTo.CncUtils.Model
{
    public class SimpleCncExportConfiguration : INotifyPropertyChanged
    {
        private ParameterInfoBase _projectNameParameter;
        private ParameterInfoBase _objectNumberParameter;
        /// <summary>
        /// These initial values stand for a new instance and remain in place for any setting absent
        /// from the XML file.
        /// </summary>
        private bool _includeCNCPartName = true;
        private string _markingSufix = "_";
        private bool _includeCNCPartNumber = true;
        
        [XmlIgnore] private List<ParameterInfoBase> _availableParameters;
        /// <summary>
        /// Settings file name under application data, shared by Open and Save.
        /// </summary>
        [XmlIgnore] public static string FileName = "ExportConfiguration.xml";

        /// <summary>
        /// Not stored in XML, so Open must attach it; until it is attached, the value properties
        /// return "" and the check returns false.
        /// </summary>
        [XmlIgnore]
        public Document Doc { get; set; }

        public ParameterInfoBase ProjectNameParameter
        {
            get => _projectNameParameter;
            // Each assignment raises PropertyChanged, even when the value is unchanged.
            set
            {
                _projectNameParameter = value;
                OnPropertyChanged(nameof(ProjectNameParameter));
            }
        }

        public ParameterInfoBase ObjectNumberParameter
        {
            get => _objectNumberParameter;
            set
            {
                _objectNumberParameter = value;
                OnPropertyChanged(nameof(ObjectNumberParameter));
            }
        }

        public bool IncludeCNCPartName
        {
            get { return _includeCNCPartName; }
            set
            {
                _includeCNCPartName = value;
                OnPropertyChanged(nameof(IncludeCNCPartName));
            }
        }

        public string MarkingSufix
        {
            get { return _markingSufix; }
            set
            {
                _markingSufix = value;
                OnPropertyChanged(nameof(MarkingSufix));
            }
        }
    
        public bool IncludeCNCPartNumber
        {
            get { return _includeCNCPartNumber; }
            set
            {
                _includeCNCPartNumber = value;
                OnPropertyChanged(nameof(IncludeCNCPartNumber));
            }
        }

        [XmlIgnore]
        public List<ParameterInfoBase> AvailableParameters { get => _availableParameters; set => _availableParameters = value; }
        
        /// <summary>
        /// A getter-only property, so XmlSerializer does not store it. It reads the chosen
        /// parameter from Project Information on each access, and any failure, such as no document,
        /// no selection or a missing parameter, yields "".
        /// </summary>
        public string ProjectNameValue
        {
            get
            {
                try
                {
                    var para = ParameterInfoBase.GetParameter(Doc.ProjectInformation, ProjectNameParameter);
                    if (para != null)
                    {
                        return para.AsString();
                    }
                }
                catch
                {
                }

                return "";
            }
        }

      
        public string ObjectNumberValue
        {
            get
            {
                try
                {
                    var para = ParameterInfoBase.GetParameter(Doc.ProjectInformation, ObjectNumberParameter);
                    if (para != null)
                    {
                        return para.AsString();
                    }
                }
                catch
                {
                }

                return "";
            }

        }


        public SimpleCncExportConfiguration()
        {
        }

        
        /// <summary>
        /// Loads the saved settings and binds them to doc. A null result from deserialization
        /// returns null unless createNewIfDoesNotExist is true, in which case a default instance is
        /// used. Any exception returns null whatever the flag.
        /// </summary>
        public static SimpleCncExportConfiguration Open(Document doc, bool createNewIfDoesNotExist = false)
        {
            try
            {
                var conf = EltaTo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(SimpleCncExportConfiguration), FileName)
                as SimpleCncExportConfiguration;

                if (conf == null)
                {
                    if (createNewIfDoesNotExist == false)
                    {
                        return null;
                    }

                    conf = new SimpleCncExportConfiguration();
                }

                // Doc is excluded from XML, so it is set here after every load.
                conf.Doc = doc;
                return conf;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Writes this instance to the file that Open reads; Doc and AvailableParameters are marked
        /// XmlIgnore and are left out.
        /// </summary>
        public void Save()
        {
            EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this, FileName);
        }

        /// <summary>
        /// Fills AvailableParameters with the text-type parameters of doc's Project Information and
        /// replaces each stored selection with the equal entry from that list, found with
        /// ParameterInfoBase.AreEqual. A selection with no equal entry becomes null, because Find
        /// returns null. When the list is null or empty, nothing changes, and exceptions are
        /// discarded.
        /// </summary>
        internal void FillAvailableParametersFromProjectInfo(Document doc)
        {
            try
            {
                var availiableParam = ParameterInfoBase.GetAllParametersFromElement(doc.ProjectInformation, false, SpecTypeId.String.Text);

                if (!CollectionUtils.IsNullOrEmptyIList(availiableParam))
                {
                    if (ProjectNameParameter != null)
                    {
                        ProjectNameParameter = availiableParam.Find(x => ParameterInfoBase.AreEqual(x, ProjectNameParameter));    
                    }

                    if (ObjectNumberParameter != null)
                    {
                        ObjectNumberParameter = availiableParam.Find(x => ParameterInfoBase.AreEqual(x, ObjectNumberParameter));
                    }

                    // Sorted by name with the alphanumeric comparer; the selections were matched
                    // before sorting, and sorting does not affect them.
                    availiableParam = availiableParam
                        .OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>())
                        .ToList();

                    AvailableParameters = availiableParam;
                }
            }
            catch
            {
                
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Checks in order that Project Information exists, that both parameters are chosen, that
        /// both are found and that both values are non-blank. Each failure shows one information or
        /// error message box, and control then falls through to return false.
        /// </summary>
        public bool CheckIfProjectInformationAvailableAndParametersAreSetAndExist()
        {
            try
            {
                if (Doc.ProjectInformation != null)
                {
                    if (ProjectNameParameter != null && ObjectNumberParameter != null)
                    {
                        // A parameter can be chosen but absent from this document's Project
                        // Information, so each lookup can return null.
                        Parameter project = ParameterInfoBase.GetParameter(Doc.ProjectInformation, ProjectNameParameter);
                        Parameter objectNumber = ParameterInfoBase.GetParameter(Doc.ProjectInformation, ObjectNumberParameter);
                        if (project != null && objectNumber != null)
                        {
                            string projectValue = project.AsString();
                            string objectNumberValue = objectNumber.AsString();
                            if (!string.IsNullOrWhiteSpace(projectValue) && !string.IsNullOrWhiteSpace(objectNumberValue))
                            {
                                return true;
                            }

                            // Builds one localized line for each blank value, separated by a blank
                            // line, then appends a blank line and a request to fill the
                            // parameters. If both are blank, the message holds both names.
                            string message = "";
                            if (string.IsNullOrWhiteSpace(projectValue))
                            {
                                message += string.Format(Localization.GetString("messageParameterValueIsEmpty"),
                                    ProjectNameParameter.Name);
                            }

                            if (string.IsNullOrWhiteSpace(objectNumberValue))
                            {
                                if (!string.IsNullOrWhiteSpace(message))
                                {
                                    message += Environment.NewLine + Environment.NewLine;
                                }

                                message += string.Format(Localization.GetString("messageParameterValueIsEmpty"),
                                    ObjectNumberParameter.Name);
                            }


                            message += Environment.NewLine + Environment.NewLine +
                                     Localization.GetString("messagePleaseFillParameters");

                            MessageBoxUtilities.ShowMessage1(message, MessageBoxIcon.Information, true);
                        }
                        else
                        {
                            // The same layout is used as for blank values, but the lines name the
                            // parameters that were not found and end with a request to select
                            // parameters.
                            string message = "";

                            if (project == null)
                            {
                                message += string.Format(Localization.GetString("messageParameterSetButNotFoundInProjectInformation"),
                                    ProjectNameParameter.Name);
                            }

                            if (objectNumber == null)
                            {
                                if (!string.IsNullOrWhiteSpace(message))
                                {
                                    message += Environment.NewLine + Environment.NewLine;
                                }

                                message += string.Format(Localization.GetString("messageParameterSetButNotFoundInProjectInformation"),
                                    ObjectNumberParameter.Name);
                            }

                            message += Environment.NewLine + Environment.NewLine +
                                    Localization.GetString("messagePleaseSelectParametersGeneral");

                            MessageBoxUtilities.ShowMessage1(message, MessageBoxIcon.Information, true);
                        }
                    }
                    else
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messagePleaseSelectParametersGeneral"),
                            MessageBoxIcon.Information, true);
                    }
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageProjectInformationIsNotAvailable"), 
                        MessageBoxIcon.Error, true);
                }
            }
            catch
            {
            }


            // Reached after any shown message or caught exception; for example, a null Doc throws,
            // the exception is discarded and false is returned with no message.
            return false;
        }
    }
}
