/*
 * Stores the view template chosen for one assembly view type as a serializable long ID, unique ID
 * and name, and resolves it in the current document. GetViewTemplate tries the unique ID, then a
 * same-named template whose kind suits the view type, then the saved ID, and logs a warning when
 * nothing fits. ApplyTo assigns the result to a view or clears the view's template.
 * SetAllViewTemplates stores the document and candidate list used by the Id setter and the name
 * search. The Id setter raises PropertyChanged for binding.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using EltaTo.Revit.FramingExtensions4D.Resources.ML;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    public class ViewTemplateConfigItem : System.ComponentModel.INotifyPropertyChanged
    {
        private string _viewTemplateUID = "";
        private long _viewTemplateID = -1;
        private string _viewTemplateName = "";
        /// <summary>
        /// The view type stays Invalid until a constructor or SetAllViewTemplates sets it; it
        /// decides which kind of template the name search accepts.
        /// </summary>
        private RevitAssemblyViewType _assViewType = RevitAssemblyViewType.Invalid;

        private ScheduleCountType countType = ScheduleCountType.ByAssemblyInstance;

        private bool _readOnly;

        /// <summary>
        /// Set by SetAllViewTemplates; the ViewTemplateId setter passes it to UpdateTypeInfo.
        /// </summary>
        [XmlIgnore]
        public Autodesk.Revit.DB.Document _doc;

        /// <summary>
        /// Candidate templates for name matching; GetViewTemplate adopts its argument list only
        /// while this is null.
        /// </summary>
        private List<ElementAndIdAndName> _allViewTemplates;

        public ViewTemplateConfigItem() { }

        public ViewTemplateConfigItem(RevitAssemblyViewType assemblyViewType, Autodesk.Revit.DB.View viewTemplate = null, bool readOnly = false)
        {
            AssViewType = assemblyViewType;
            _readOnly = readOnly;
            // The id is assigned through the setter before UID and name, so the explicit
            // assignments decide the final values. With no template, the invalid id is set, and
            // UpdateTypeInfo clears UID and name when nothing is found.
            if (viewTemplate != null)
            {
                ViewTemplateId = viewTemplate.Id;
                ViewTemplateUID = viewTemplate.UniqueId;
                ViewTemplateName = viewTemplate.Name;
            }
            else ViewTemplateId = ElementId.InvalidElementId;
        }

        public RevitAssemblyViewType AssViewType
        {
            get => _assViewType;

            set => _assViewType = value;
        }

        public bool ReadOnly
        {
            get => _readOnly;
            set { _readOnly = value; }
        }

        public string ViewTemplateUID
        {
            get
            {
                return _viewTemplateUID;
            }

            set
            {
                _viewTemplateUID = value;
            }
        }

        public long ViewTemplateID
        {
            get { return _viewTemplateID; }
            set { _viewTemplateID = value; }
        }

        [XmlIgnore]
        public ElementId ViewTemplateId
        {
            get
            {
                return ElementIdWrapper.Create(ViewTemplateID);
            }
            set
            {
                // A null value is ignored. Otherwise the long ID is stored, UID and name are
                // refreshed from _doc, and only this property's change is announced.
                if (value != null)
                {
                    ViewTemplateID = value.IntOrLong();
                    UpdateTypeInfo(_doc);
                    OnPropertyChanged("ViewTemplateId");
                }
            }
        }

        public string ViewTemplateName
        {
            get { return _viewTemplateName; }
            set { _viewTemplateName = value; }
        }

        [System.ComponentModel.DisplayName("Count Field Type")]
        public ScheduleCountType CountType
        {
            get => countType;
            set => countType = value;
        }

        public void UpdateTypeInfo(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                //get the types from doc
                var typeWithSameUID = CollectorUtils.GetElement(doc, ViewTemplateId) as View;

                if (typeWithSameUID != null)
                {
                    //set data members to found type
                    SetDataFromElement(typeWithSameUID);
                }
                else
                {
                    //didnt find valid fs
                    //set all fieldsto invalid
                    if (ViewTemplateId == ElementId.InvalidElementId)
                    {
                        // Only the invalid id clears UID and name; a valid id with no element
                        // keeps them so the name search can still find a same-named template.
                        ViewTemplateUID = "";
                        ViewTemplateName = "";
                    }
                }
            }
            catch { }
        }

        private void SetDataFromElement(View viewTemplate)
        {
            //set data members to the view template
            ViewTemplateUID = viewTemplate.UniqueId;
            ViewTemplateID = viewTemplate.Id.IntOrLong();
            ViewTemplateName = viewTemplate.Name;
        }
        [XmlIgnore]
        public List<ElementAndIdAndName> AllViewTemplates
        {
            get => _allViewTemplates;
            set => _allViewTemplates = value;
        }

        public void SetAllViewTemplates(Autodesk.Revit.DB.Document doc, List<ElementAndIdAndName> viewTemplates, RevitAssemblyViewType revitAssemblyViewType)
        {
            _doc = doc;
            _allViewTemplates = viewTemplates;
            AssViewType = revitAssemblyViewType;
            try
            {
                //seting data from
                var viewTemplate = GetViewTemplate(_doc, null, null, null);

                // Resolves the saved template against the new document without logging, since no
                // view or config item is passed, and syncs all three fields to it. For example, a
                // missing saved UID whose name "Wall Elevation" matches a template updates ID, UID
                // and name to that template. With no match, only the ID becomes invalid.
                if (viewTemplate != null)
                {
                    _viewTemplateID = viewTemplate.Id.IntOrLong();
                    SetDataFromElement(viewTemplate);
                }
                else
                {
                    _viewTemplateID = ElementId.InvalidElementId.IntOrLong();
                }
            }
            catch { }
        }

        public View GetViewTemplate(Autodesk.Revit.DB.Document doc, View v = null, IViewConfigItem itemConfig = null, List<ElementAndIdAndName> allViewTemplates = null)
        {

            try
            {
                // The unique ID is tried first, unlike GetTemplate, which tries the ID first.
                View viewTemplate = CollectorUtils.GetElement(doc, ViewTemplateUID) as View;
                if (viewTemplate != null)
                {
                    return viewTemplate;
                }

                //***********else {template is not in project of smart tag***********


                if (AllViewTemplates == null)
                {
                    AllViewTemplates = allViewTemplates;
                }


                //search by name in project
                if (!string.IsNullOrWhiteSpace(ViewTemplateName) && AllViewTemplates != null)
                {
                    var vtThatHaveSameName = AllViewTemplates.FindAll(x => x.Name == ViewTemplateName);
                    if (vtThatHaveSameName.Any())
                    {
                        // Same-named entries are narrowed by view type. Sheet returns the first
                        // ViewSheet, TreeDOrtho takes the first View3D, and schedule types take
                        // the first ViewSchedule. Any other type returns the first same-named
                        // entry without a type check, even if it resolves to null, which skips the
                        // saved-id step.
                        IEnumerable<Element> elementList = vtThatHaveSameName.Select(x => CollectorUtils.GetElement(doc, x.ElementID));

                        //***********************AssemblyViewType.Sheet **********************
                        if (AssViewType == RevitAssemblyViewType.Sheet)
                        {
                            var vtSheet = elementList.FirstOrDefault(x => x is ViewSheet) as ViewSheet;
                            // With no ViewSheet among them, the search falls through to the saved
                            // id.
                            if (vtSheet != null) return vtSheet;
                        }
                        //***********************AssemblyViewType.Sheet **********************

                        //***********************RevitAssemblyViewType.TreeDOrtho ********************
                        else if (AssViewType == RevitAssemblyViewType.TreeDOrtho)
                        {
                            if (!(viewTemplate is View3D))
                            {
                                viewTemplate = elementList.FirstOrDefault(x => x is View3D) as View;
                            }
                        }
                        //***********************RevitAssemblyViewType.TreeDOrtho ********************

                        //***********************RevitAssemblyViewType.Schedule ********************
                        else if (AssemblyViewTypeUtiltes.IsSchedule(AssViewType))
                        {
                            if (!(viewTemplate is ViewSchedule))
                            {
                                viewTemplate = elementList.FirstOrDefault(x => x is ViewSchedule) as View;
                            }
                        }
                        //***********************RevitAssemblyViewType.Schedule ********************
                        else
                        {
                            //***************seting first view template****************
                            return elementList.First() as View;
                            //***************seting first view template****************
                        }
                        // A null here means no entry of the needed kind was found, so the saved id
                        // is tried next.
                        if (viewTemplate != null) return viewTemplate;
                    }
                }

                //look for the view template by the saved id
                viewTemplate = CollectorUtils.GetElement(doc, ViewTemplateId) as View;

                //test if the template found has the correct type for 3D views and schedules and if so returns it
                if (viewTemplate != null)
                {
                    // The saved id is accepted only if it is a View3D for TreeDOrtho and a
                    // ViewSchedule for schedule types. For example, a TreeDOrtho item whose id
                    // points at a floor plan template is rejected, and null is returned.
                    if ((AssViewType != RevitAssemblyViewType.TreeDOrtho || viewTemplate is View3D)
                        && (!AssemblyViewTypeUtiltes.IsSchedule(AssViewType) || viewTemplate is ViewSchedule))
                        return viewTemplate;
                }

                if (!string.IsNullOrWhiteSpace(ViewTemplateName))
                {
                    // The warning is tied to the view when one is given, except for sheets and
                    // schedules, and otherwise to the config item. With neither, or with no saved
                    // name, nothing is logged.
                    if (v != null)
                    {
                        if (!(v is ViewSheet || v is ViewSchedule))
                            AssemblyErrorLoger.Log(ReportItemType.ViewTemplateNotFoundInCurrentProject, v, string.Format(SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnViewTemplateNotFoundInCurrentProject), ViewTemplateName));
                    }
                    else if (itemConfig != null)
                        AssemblyErrorLoger.Log(ReportItemType.ViewTemplateNotFoundInCurrentProject, itemConfig, string.Format(SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnViewTemplateNotFoundInCurrentProject), ViewTemplateName));
                }
            }
            catch { }
            return null;
        }

        public Element GetTemplate(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                // Only a ViewSchedule is accepted by id, while the name fallback returns any
                // element type from AllViewTemplates.
                Autodesk.Revit.DB.ViewSchedule viewTemplate = CollectorUtils.GetElement(doc, ViewTemplateId) as Autodesk.Revit.DB.ViewSchedule;
                if (viewTemplate != null)
                {
                    return viewTemplate;
                }

                //***********else {template is not in project of smart tag***********

                //search by name in project
                if (!string.IsNullOrWhiteSpace(ViewTemplateName))
                {
                    var templateByName = AllViewTemplates.Find(x => x.Name == ViewTemplateName);
                    if (templateByName != null)
                    {
                        return CollectorUtils.GetElement(doc, templateByName.ElementID);
                    }
                }
            }
            catch { }
            return null;
        }

        public void ApplyTo(View view, List<ElementAndIdAndName> allViewTemplates = null)
        {
            try
            {
                if (view != null)
                {
                    // The template is resolved in the view's own document, and the passed list is
                    // used only if none is cached.
                    var viewTemplate = GetViewTemplate(view.Document, null, null, allViewTemplates);
                    if (viewTemplate != null)
                    {
                        // Changing ViewTemplateId edits the document, so per the Revit API this
                        // must run inside an open transaction. A template Revit rejects for this
                        // view is left unapplied and reported, except on sheets and schedules.
                        if (view.IsValidViewTemplate(viewTemplate.Id))
                        {
                            view.ViewTemplateId = viewTemplate.Id;
                        }
                        else
                        {
                            if (!(view is ViewSheet || view is ViewSchedule))
                            {
                                AssemblyErrorLoger.Log(ReportItemType.ViewTemplateIsInvalidForView, view, string.Format(SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnViewTemplateIsInvalidForView), ViewTemplateName));
                            }
                        }

                    }
                    else
                    {
                        // With no template resolved, any template already on the view is removed.
                        view.ViewTemplateId = ElementId.InvalidElementId;
                    }
                }
            }
            catch { }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so a listener removed between the null check and
            // the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }


    }
}
