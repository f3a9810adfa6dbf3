/*
 * Fits the section box of the active Revit 3D view around chosen elements and restores the saved
 * box afterwards, driven by a checkbox that it places in a UcBidData panel and by tree and grid
 * selection events on that panel. When the class is built, the active 3D view, its section box and
 * its clip-box-active flag are stored. Selection events then queue fitting work through
 * TaskExecutor. Unchecking the box, a change to the tree while the feature is off, or closing the
 * form queues ResetSectionBox, which writes the stored box back. The checkbox state is kept for
 * the session in a static dictionary keyed by component name.
 */
using Autodesk.Revit.DB;
using static Autodesk.Revit.DB.BuiltInParameter;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.BIDGUI.UserControls;
using EltaTo.ElementExtentions;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using System.Collections.Generic;
using EltaTo.Geometry;
using EltaTo.ElementUtils;
using EltaTo.Common.Excecutors.Interfaces;
using System.Linq;
using System;
using System.Data;
using static Autodesk.Revit.DB.Color;
using EltaTo.Global;
using static Ac.Mui.Localization;
using EltaTo.Revit.Extentions.BIDGUI.Utils;

namespace EltaTo.Revit.Extentions.BIDGUI.ElementViewController
{
    /// <summary>
    /// Each Revit change is wrapped in _docHolder transactions. It opens and commits its own outer
    /// transaction only when FormDialogType is External, and uses a sub-transaction otherwise.
    /// </summary>
    public class DynamicSectionBoxCreatorExec
    {
        #region Protected Members

        /// <summary>
        /// Supplies the project document, its active view, linked document info and every
        /// transaction call this class makes.
        /// </summary>
        protected DocumentContainer _docHolder;

        /// <summary>
        /// Null when the docHolder-only constructor is used; every UI path checks it or relies on
        /// the surrounding try.
        /// </summary>
        protected UcBidData _bidData;

        /// <summary>
        /// True while fitting is switched on. Read by the selection handlers to choose between
        /// refitting and resetting.
        /// </summary>
        protected bool _dynamicSectionBoxStatus = false;
        /// <summary>
        /// Cleared on a grid mouse-down and set again when the grid selection changes.
        /// _bidBrowser_ElementAfterSelect fits the box only while it is true.
        /// </summary>
        public bool _isLoaded = false;
        /// <summary>
        /// Created in CreateDynamicSectionBoxControl. The grid handlers read its Checked value
        /// without a null check.
        /// </summary>
        protected CheckBox _checkBoxDynamicSectionBox;
        /// <summary>
        /// Runs every queued Revit change. It must be assigned before any handler fires; if it is
        /// not, the Execute calls throw inside their try blocks and nothing is done.
        /// </summary>
        public IExecutor<Action> TaskExecutor { get; set; }

        /// <summary>
        /// Column name passed to GetGridViewRowsElements when DefinedDataGridView is the element
        /// source, used only when _bidData is null.
        /// </summary>
        public string DefinedDataGridViewElementColumn { set; get; }
        public DataGridView DefinedDataGridView { set; get; }

        public bool DynamicSectionBoxStatus
        {
            set
            {
                _dynamicSectionBoxStatus = value;
            }

            get
            {
                return _dynamicSectionBoxStatus;
            }
        }

        public CheckBox CheckBoxDynamicSectionBox
        {
            set
            {
                this._checkBoxDynamicSectionBox = value;
            }

            get
            {
                return _checkBoxDynamicSectionBox;
            }
        }

        /// <summary>
        /// Static, so every instance in the AppDomain shares it. Key is the component name, value
        /// is the last saved checkbox state.
        /// </summary>
        static Dictionary<string, bool> _dynCheckboxpersistance;

        public static Dictionary<string, bool> DynCheckboxpersistance
        {
            get
            {
                if (_dynCheckboxpersistance == null)
                {
                    _dynCheckboxpersistance = new Dictionary<string, bool>();
                }
                return _dynCheckboxpersistance;
            }
        }

        /// <summary>
        /// Only a saved true is applied, so a saved false leaves the checkbox at its default. Any
        /// exception, including a null checkbox, is swallowed.
        /// </summary>
        public void GetDynamicSectionBoxSessionValue()
        {
            try
            {
                bool savedCheckBoxState = false;
                string componentName = EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(componentName))
                {
                    savedCheckBoxState = DynCheckboxpersistance[componentName];
                }

                // Setting Checked to true raises CheckedChanged when a handler is attached, so
                // CreateDynamicSectionBox runs from here.
                if (savedCheckBoxState)
                {
                    CheckBoxDynamicSectionBox.Checked = savedCheckBoxState;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reports whether a state was saved for the current component. Lookup failures count as
        /// not available.
        /// </summary>
        public bool IsDynamicSectionBoxSessionValueAvailable()
        {
            try
            {
                string componentName = EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(componentName))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Adds or overwrites the entry for the current component with the checkbox's Checked
        /// value.
        /// </summary>
        public void SetDynamicSectionBoxSessionValue()
        {
            try
            {
                string componentName = EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(componentName))
                {
                    DynCheckboxpersistance[componentName] = CheckBoxDynamicSectionBox.Checked;
                }
                else
                {
                    DynCheckboxpersistance.Add(componentName, CheckBoxDynamicSectionBox.Checked);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region public Members

        #region Public Static Methods

        #endregion

        #region Public Non Static Methods
        /// <summary>
        /// Section box read from _view3d on the first successful InitAndCheckFor3dView.
        /// ResetSectionBox writes it back.
        /// </summary>
        BoundingBoxXYZ _originalBox;

        public BoundingBoxXYZ OriginalBox
        {
            set
            {
                this._originalBox = value;
            }

            get
            {
                return _originalBox;
            }
        }

        /// <summary>
        /// Clip-box-active flag of _view3d taken together with _originalBox and restored with it.
        /// </summary>
        bool _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE;

        public bool OriginalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE
        {
            set
            {
                this._originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE = value;
            }

            get
            {
                return _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE;
            }
        }

        View3D _view3d = null;

        /// <summary>
        /// Reading this property has a side effect. Any active 3D view other than _view3d is added
        /// once, by Id, to _allModifiedViews so that ResetSectionBox can reach it later. A failure
        /// inside the getter returns null.
        /// </summary>
        public View3D Current3DView
        {
            get
            {
                try
                {
                    View3D currentView = _docHolder.CurrentProjectDocument.ActiveView as View3D;
                    if (currentView != null)
                    {
                        if (currentView.Id != _view3d.Id)
                        {
                            if(!_allModifiedViews.Any(x=>x.Id==currentView.Id))
                            {
                                _allModifiedViews.Add(currentView);
                            }
                        }
                    }
                    return currentView;
                }
                catch
                {
                    
                }

                return null;
            }
        }

        /// <summary>
        /// External makes each fitting and reset method start and commit its own transaction; any
        /// other value uses only the sub-transaction inside whatever transaction is already open.
        /// </summary>
        public FormDialogType FormDialogType = FormDialogType.External;
        

        string checkStateSavingCode = "DynamicSectionBoxChecked";

        /// <summary>
        /// Set when the active view is not a 3D view at initialisation. CreateDynamicSectionBox
        /// unchecks the box, and ResetSectionBox does nothing while it is true.
        /// </summary>
        public bool cantCreate = false;
        
        /// <summary>
        /// Collects the other 3D views seen by Current3DView. They are not restored to a stored
        /// box; ResetSectionBox only toggles their clip-box flag.
        /// </summary>
        List<View3D> _allModifiedViews = new List<View3D>();
        /// <summary>
        /// Creates an instance without UI hooks, for callers that call the fitting methods
        /// directly.
        /// </summary>
        public DynamicSectionBoxCreatorExec(DocumentContainer docHolder)
        {
            _docHolder = docHolder;
            InitAndCheckFor3dView();
        }

        /// <summary>
        /// Hooks the tree selection, and optionally the grid mouse and selection events, to the
        /// fitting logic, then records the starting view state.
        /// </summary>
        public DynamicSectionBoxCreatorExec(UcBidData bidData, DocumentContainer docHolder,bool setSectionBoxOnRowSelection = false)
        {
            _bidData = bidData;
            _docHolder = docHolder;

            try
            {
                // FindForm returns null when the control is not yet on a form. This subscription
                // has its own try so that such a failure does not skip the hooks below.
                _bidData.FindForm().FormClosing += BidDataForm_FormClosing;
            }
            catch 
            {
            }
            
            try
            {
                _bidData.TreeAfterSelect += _bidBrowser_TreeAfterSelect;

                // Only with setSectionBoxOnRowSelection does a grid row selection refit the box
                // around the selected elements.
                if (setSectionBoxOnRowSelection)
                {
                    _bidData.dataGridView.MouseDown += dataGridView_MouseDown;

                    _bidData.dataGridView.SelectionChanged += dataGridView_SelectionChanged;
                }
                

                InitAndCheckFor3dView();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Caches the active 3D view, or sets cantCreate when the active view is not 3D.
        /// </summary>
        private void InitAndCheckFor3dView()
        {
            try
            {
                _view3d = _docHolder.CurrentProjectDocument.ActiveView as View3D;

                if (_view3d == null)
                {
                    cantCreate = true;
                }
                else
                {
                    cantCreate = false;

                    // The original box is captured only once, so a later call cannot overwrite the
                    // state that ResetSectionBox restores.
                    if (_originalBox == null)
                    {
                        _originalBox = BoundingBoxUtils.GetSectionBox(_view3d);
                        _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE = _view3d.GetParameterValueAsBooleanNotNullable(VIEWER_MODEL_CLIP_BOX_ACTIVE);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the checkbox in cell (0,0) of tableLayoutPanelDynamic. Layout is suspended while
        /// the control is added and resumed afterwards.
        /// </summary>
        public virtual void CreateDynamicSectionBoxControl()
        {

            if (_bidData != null)
            {
                try
                {
                    _bidData.tableLayoutPanelDynamic.SuspendLayout();

                    _checkBoxDynamicSectionBox = new CheckBox();
                    _checkBoxDynamicSectionBox.Name = "checkBoxDynamicSectionBox";
                    _checkBoxDynamicSectionBox.Text = GetString("checkBoxDynamicSectionBox");

                    _checkBoxDynamicSectionBox.AutoSize = true;

                    _checkBoxDynamicSectionBox.Anchor = System.Windows.Forms.AnchorStyles.Left;

                    _checkBoxDynamicSectionBox.BringToFront();

                    // The handler is attached before the saved state is restored below, so a saved
                    // checked state immediately applies the box.
                    _checkBoxDynamicSectionBox.CheckedChanged += checkBoxDynamicSectionBox_CheckedChanged;
                    _bidData.tableLayoutPanelDynamic.Controls.Add(_checkBoxDynamicSectionBox, 0, 0);

                    _bidData.tableLayoutPanelDynamic.ResumeLayout();
                    _bidData.tableLayoutPanelDynamic.PerformLayout();

                    GetDynamicSectionBoxSessionValue();
                }
                catch
                {
                }
            }
        }
        

        /// <summary>
        /// Sets the section box height from the levels of the grid elements. Z runs from 1 below
        /// the lowest of those levels to 1 below the first level above the highest one. X and Y
        /// keep the current box extents. Example: levels at 0, 10 and 20, with grid elements on
        /// levels 0 and 10, give a range from -1 to 19.
        /// </summary>
        public virtual void BoxLevelsWithSelectedElements()
        {
            if (FormDialogType == EltaTo.Global.FormDialogType.External)
            {
                _docHolder.StartTransaction(GetString("menuItemUnhideHiddenElements"));
            }

            try
            {
                // Every Level in the project document is collected, whether or not a grid element
                // sits on it.
                IList<Element> levels = new FilteredElementCollector(_docHolder.CurrentProjectDocument).OfClass(typeof(Level)).ToElements();
                if (levels != null && levels.Count > 0)
                {
                    List<Level> allLevels = new List<Level>();
                    foreach (Level level in levels)
                    {                        
                        if (level != null)
                        {
                            allLevels.Add(level);                            
                        }
                    }

                    if (allLevels != null && levels.Count > 0)
                    {
                        allLevels.OrderBy(level => level.ProjectElevation);
                        List<Level> selLevels = new List<Level>();

                        List<Element> selectedElements = null;
                        
                        // Elements come from the UcBidData grid when one exists, otherwise from
                        // DefinedDataGridView using DefinedDataGridViewElementColumn.
                        if(_bidData!=null)
                        {
                            selectedElements = _bidData.dataGridView.GetGridViewRowsElements();
                        }
                        else if(DefinedDataGridView!=null)
                        {
                            selectedElements = DefinedDataGridView.GetGridViewRowsElements(DefinedDataGridViewElementColumn);
                        }
                        
                        if (selectedElements != null && selectedElements.Count > 0)
                        {
                            foreach (Element elem in selectedElements)
                            {
                                if (elem != null)
                                {
                                    // Elements for which GetLevel returns null add nothing. If no
                                    // element has a level, the view is left unchanged.
                                    Level selLevel = elem.GetLevel();
                                    if (selLevel != null)
                                    {
                                        selLevels.Add(selLevel);
                                    }
                                }

                            }
                        }

                        if (selLevels != null && selLevels.Count > 0)
                        {
                            View3D current3DView = Current3DView;
                            if (current3DView != null)
                            {
                                _docHolder.StartSubTransaction();
                                // The clip box is switched off, the document regenerated, and the
                                // clip box switched on again before the new box is written.
                                current3DView.SetParameterValue(VIEWER_MODEL_CLIP_BOX_ACTIVE, false);
                                current3DView.Document.RegenerateDocument();
                                current3DView.SetParameterValue(VIEWER_MODEL_CLIP_BOX_ACTIVE, true);

                                IEnumerable<Level> selLevelsOrdered = selLevels;
                                // Sorted by elevation, so the first entry is the lowest selected
                                // level and the last entry the highest.
                                selLevelsOrdered = selLevelsOrdered.OrderBy(level => level.ProjectElevation);

                                if (selLevelsOrdered.Count() == 0)
                                {
                                    selLevelsOrdered = allLevels;
                                }

                                double minSelected = selLevelsOrdered.ElementAt(0).ProjectElevation;
                                double maxSelected = selLevelsOrdered.ElementAt(selLevelsOrdered.Count() - 1).ProjectElevation;

                                // The top of the box comes from the nearest level strictly above
                                // the highest selected one.
                                IEnumerable<Level> greaterLevels = allLevels.Where(level => level.ProjectElevation > maxSelected);

                                double maxLevel = 0;

                                if (greaterLevels.Count() > 0)
                                {
                                    maxLevel = greaterLevels.Min(level => level.ProjectElevation);
                                }
                                else
                                {
                                    // With no higher level, the top falls back to the fixed
                                    // elevation 100, which becomes 99 after the offset below.
                                    maxLevel = 100;
                                }

                                // Both bounds drop by 1. Example: a lowest level at 0 and a next
                                // level at 12 give a range from -1 to 11.
                                minSelected = minSelected - 1;
                                maxLevel = maxLevel - 1;

                                // The current box keeps its X and Y. SetSectionBox maps the new Z
                                // values into the box's own coordinate frame.
                                var currentBox = BoundingBoxUtils.GetSectionBox(current3DView);
                                SetSectionBox(currentBox, new XYZ(currentBox.Min.X, currentBox.Min.Y, minSelected), new XYZ(currentBox.Max.X, currentBox.Max.Y, maxLevel));
                                

                                BoundingBoxUtils.SetSectionBox(current3DView, currentBox);
                                _docHolder.CommitSubTransaction(false, false);
                                _docHolder.RegenerateWithRefreshActiveView();

                                if (FormDialogType == EltaTo.Global.FormDialogType.External)
                                {
                                    _docHolder.CommitTransaction(false, false);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The finally block runs on both the success and the failure path, even after the
                // commits above have already run on success.
                _docHolder.CommitSubTransaction(true, false);

                if (FormDialogType == EltaTo.Global.FormDialogType.External)
                {
                    _docHolder.CommitTransaction(true, false);
                }
            }
        }

        /// <summary>
        /// Writes min and max into currentBox and enables it. When the box has a transform, each
        /// point is passed with the Z of that point mapped through the inverse transform. Example:
        /// a transform that translates by (0,0,5) turns a Z of 2 into -3.
        /// </summary>
        private void SetSectionBox(BoundingBoxXYZ currentBox,XYZ min,XYZ max)
        {
            try
            {
                if (currentBox != null)
                {
                    if (currentBox.Transform != null)
                    {
                        currentBox.Min = PointUtils.GetXYZWithZ(min, currentBox.Transform.Inverse.OfPoint(min).Z);
                        currentBox.Max = PointUtils.GetXYZWithZ(max, currentBox.Transform.Inverse.OfPoint(max).Z);
                        currentBox.Enabled = true;
                        
                    }
                    else
                    {
                        // Without a transform the points are stored exactly as given.
                        currentBox.Min = min;
                        currentBox.Max = max;
                        currentBox.Enabled = true;
                    }


                    
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fits the section box around the union of the given elements' bounding boxes, then shows
        /// the elements that are not linked. The caller's list is changed: linked elements are
        /// removed from it. The document argument is not read.
        /// </summary>
        public void BoxLevelsWithSelectedElement222(List<Element> elements, Document document)
        {
            if (FormDialogType == EltaTo.Global.FormDialogType.External)
            {
                _docHolder.StartTransaction(GetString("menuItemUnhideHiddenElements"));
            }
            try
            {
                View3D current3DView = Current3DView;

                if (current3DView != null)
                {
                    _docHolder.StartSubTransaction();
                    // A null or empty list still commits the sub-transaction and refreshes the
                    // view, but no box is written.
                    if (elements != null && elements.Count > 0)
                    {
                        Outline outline = null;
                        foreach (Element elem in elements)
                        {
                            if (elem != null)
                            {
                                BoundingBoxXYZ box = elem.GetBoundingBox();
                                if (box != null)
                                {
                                    XYZ min = box.Min;
                                    XYZ max = box.Max;

                                    // Corners of an element from a linked document are moved into
                                    // host coordinates with the link instance transform, so that
                                    // all corners share one frame.
                                    if (_docHolder.IsElementLinked(elem))
                                    {
                                        DocumentInfo linkedDocument = DocumentInfo.GetLinkedDocument(_docHolder.LinkedDocumentsInfo, elem);
                                        if (linkedDocument != null && linkedDocument.LinkDocInst != null)
                                        {
                                            Transform tf = linkedDocument.LinkDocInst.GetTransform();
                                            if (tf != null)
                                            {
                                                min = tf.OfPoint(min);
                                                max = tf.OfPoint(max);
                                            }
                                        }
                                    }

                                    // The first box starts the outline, and later boxes only
                                    // enlarge it through their min and max corners.
                                    if (outline == null)
                                    {
                                        outline = new Outline(min, max);
                                    }
                                    else
                                    {
                                        outline.AddPoint(min); ;
                                        outline.AddPoint(max);
                                    }
                                }
                            }

                        }

                        if (outline != null)
                        {
                            var min = outline.MinimumPoint;
                            var max = outline.MaximumPoint;

                            // Heights under 3 get 1 added below and above, so a Z range from 10 to
                            // 11 becomes 9 to 12. Heights of 4 or more lose 0.5 at the top, so 0
                            // to 10 becomes 0 to 9.5. Heights from 3 up to 4 are left as they are.
                            if (Math.Abs(min.Z - max.Z) < 3)
                            {
                                min = new XYZ(outline.MinimumPoint.X, outline.MinimumPoint.Y, outline.MinimumPoint.Z - 1.0);
                                max = new XYZ(outline.MaximumPoint.X, outline.MaximumPoint.Y, outline.MaximumPoint.Z + 1.0);
                            }

                            else if (Math.Abs(min.Z - max.Z) >= 4)
                            {
                                min = new XYZ(outline.MinimumPoint.X, outline.MinimumPoint.Y, outline.MinimumPoint.Z);
                                max = new XYZ(outline.MaximumPoint.X, outline.MaximumPoint.Y, outline.MaximumPoint.Z - 0.5);
                            }

                            // Boxes whose corners are 0.1 or less apart are skipped, so the view
                            // keeps its current box.
                            if (min.DistanceTo(max) > 0.1)
                            {
                                XYZ point1 = min;
                                XYZ point2 = max;

                                var vector = point1.GetVector(point2);
                                var angle = vector.AngleTo(XYZ.BasisZ);

                                // The two edge vectors run from point1 along Y and along X and are
                                // flattened to Z = 0. They are passed to Expand3 with 5.0.
                                XYZ pointY = new XYZ(point1.X, point2.Y, point1.Z);
                                XYZ point1ToY = point1.GetVector(pointY);

                                XYZ pointX = new XYZ(point2.X, point1.Y, point1.Z);
                                XYZ point1ToX = point1.GetVector(pointX);

                                point1ToY = point1ToY.GetXYZWithZ(0);
                                point1ToX = point1ToX.GetXYZWithZ(0);

                                var box1 = new BoundingBoxXYZ();
                                box1.Min = point1;
                                box1.Max = point2;
                                box1.Enabled = true;
                                box1.Expand3(point1ToY, point1ToX, 5.0);

                                point1 = box1.Min;
                                point2 = box1.Max;

                                // Only the horizontal result of Expand3 is kept. Z is put back to
                                // the padded outline values.
                                point1 = point1.GetXYZWithZ(min.Z);
                                point2 = point2.GetXYZWithZ(max.Z);

                                var box2 = new BoundingBoxXYZ();
                                box2.Min = point1;
                                box2.Max = point2;
                                box2.Enabled = true;
                                // A new BoundingBoxXYZ has the identity transform, so this call
                                // just stores the points and enables the box.
                                SetSectionBox(box2, point1, point2);

                                BoundingBoxUtils.SetSectionBox(current3DView, box2);
                            }
                        }

                    }
                    // Commit and refresh come before ShowElements, so the elements are shown in
                    // the view with the new box already applied.
                    _docHolder.CommitSubTransaction(false,false);
                    _docHolder.RegenerateWithRefreshActiveView();

                    if (!elements.IsNullOrEmptyIList())
                    {
                        // Linked elements are dropped before ShowElements, which is given only
                        // elements from the host document.
                        elements.RemoveAll(x => _docHolder.IsElementLinked(x));
                        if (!elements.IsNullOrEmptyIList())
                        {
                            elements.ShowElements();
                        }
                        
                    }

                    if (FormDialogType == EltaTo.Global.FormDialogType.External)
                    {
                        _docHolder.CommitTransaction(false, false);
                    }


                }
            }
            catch
            {
            }
            finally
            {
                // Runs on both the success and the failure path, after any commit on success.
                if (FormDialogType == EltaTo.Global.FormDialogType.External)
                {
                    _docHolder.CommitTransaction(true, false);

                }
            }
        }
        /// <summary>
        /// Sets a box 6 wide in X and Y, centred on point, running from 1 below the level found for
        /// point.Z to 1 below the next level up. The host is shown and selected afterwards.
        /// Example: point (10,20,5), with its level at 0 and the next level at 12, gives X 7..13, Y
        /// 17..23, Z -1..11. The elements argument is not read.
        /// </summary>
        public void BoxLevelsAndPointWithSelectedElement(List<Element> elements, Element host, XYZ point, Document document)
        {
            if (FormDialogType == EltaTo.Global.FormDialogType.External)
            {
                _docHolder.StartTransaction(GetString("menuItemUnhideHiddenElements"));
            }
            try
            {
                View3D current3DView = Current3DView;

                if (current3DView != null)
                {
                    _docHolder.StartSubTransaction();
                    

                    // The level comes from LevelUtils for point.Z. If it is null, the next line
                    // throws and the catch skips the whole fit.
                    Level selectedLevel = LevelUtils.GetLevelByElevation(point.Z, false, document, true);
                    double minLevel = selectedLevel.ProjectElevation;
                    double maxSelected = selectedLevel.ProjectElevation;

                    // Only levels strictly above the found level are candidates for the top. With
                    // none, the top falls back to 100, which becomes 99 below.
                    IEnumerable<Level> allLevels = document.GetAllLevels().Where(level => level.ProjectElevation > maxSelected);
                    double maxLevel = 0;

                    if (allLevels.Count() > 0)
                    {
                        maxLevel = allLevels.Min(x => x.ProjectElevation);
                    }
                    else
                    {
                        maxLevel = 100;
                    }

                    minLevel = minLevel - 1;
                    maxLevel = maxLevel - 1;

                        // The corners are 3 away from point in each of X and Y. GetXYZMin and
                        // GetXYZMax then sort the coordinates, so swapping the Z assignment
                        // between pointG and pointS does not matter.
                        XYZ pointG = point + XYZ.BasisX * 3 + XYZ.BasisY * 3;
                    XYZ pointS = point + XYZ.BasisX.Negate() * 3 + XYZ.BasisY.Negate() * 3;

                    pointG = pointG.GetXYZWithZ(minLevel);
                    pointS = pointS.GetXYZWithZ(maxLevel);

                    BoundingBoxXYZ currentBox = new BoundingBoxXYZ();

                    currentBox.Min = PointUtils.GetXYZMin(pointG, pointS);
                    currentBox.Max = PointUtils.GetXYZMax(pointG, pointS);
                    currentBox.Enabled = true;

                    BoundingBoxUtils.SetSectionBox(current3DView, currentBox);

                    _docHolder.CommitSubTransaction(false,false);
                    _docHolder.RegenerateWithRefreshActiveView();

                    // With a null host, the box is still set but nothing is selected.
                    if(host!=null)
                    {
                        new List<Element>() { host }.ShowAndSelectElements();
                    }

                    if (FormDialogType == EltaTo.Global.FormDialogType.External)
                    {
                        _docHolder.CommitTransaction(false, false);
                    }


                }

            }
            catch
            {
            }
            finally
            {
                if (FormDialogType == EltaTo.Global.FormDialogType.External)
                {
                    _docHolder.CommitTransaction(true, false);
                }
            }
        }

        /// <summary>
        /// Restores the stored box and clip flag on the view captured at construction. Each other
        /// touched 3D view gets only its clip flag cycled. Does nothing when cantCreate is set.
        /// </summary>
        public virtual void ResetSectionBox()
        {
            try
            {
                if (!cantCreate)
                {
                    if (FormDialogType == EltaTo.Global.FormDialogType.External)
                    {
                        // _view3d's own document is passed, so the restore runs against the view
                        // captured at construction even if another document is active now.
                        _docHolder.StartTransaction(GetString("menuItemUnhideHiddenElements"), null, _view3d?.Document);
                    }
                    _docHolder.StartSubTransaction(_view3d?.Document);
                    // Without a captured box, the original view is left as it is, but the other
                    // views below are still processed.
                    if (_view3d != null && _originalBox != null)
                    {
                        
                            BoundingBoxUtils.SetSectionBox(_view3d, _originalBox);
                            _view3d.SetParameterValue(VIEWER_MODEL_CLIP_BOX_ACTIVE, _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE);
                        
                    }


                    if (_allModifiedViews != null && _allModifiedViews.Count > 0)
                    {

                        try
                        {
                            // Every tracked view is switched off, then one regeneration runs, then
                            // every view is switched on again. A failure here is swallowed so that
                            // the commit below still runs.
                            _allModifiedViews.ForEach(x => { x.SetParameterValue(VIEWER_MODEL_CLIP_BOX_ACTIVE, false); });
                            _docHolder.RegenerateDocument();
                            _allModifiedViews.ForEach(x => { x.SetParameterValue(VIEWER_MODEL_CLIP_BOX_ACTIVE, true); });
                        }
                        catch { }

                    }
                    _docHolder.CommitSubTransaction(false,false);


                    _docHolder.RegenerateWithRefreshActiveView();
                    if (FormDialogType == EltaTo.Global.FormDialogType.External)
                    {
                        _docHolder.CommitTransaction(false, false);
                    }
                }

            }
            catch
            {
            }
            finally
            {
                if (FormDialogType == EltaTo.Global.FormDialogType.External)
                {
                    _docHolder.CommitTransaction(true, false);
                }

            }
        }

        /// <summary>
        /// Reacts to every check change, including the ones made by code in CreateDynamicSectionBox
        /// and GetDynamicSectionBoxSessionValue.
        /// </summary>
        public virtual void checkBoxDynamicSectionBox_CheckedChanged(object sender, EventArgs e)
        {

            CreateDynamicSectionBox();
            
        }

        /// <summary>
        /// When checked, fits the box to the grid elements' levels. When unchecked, clears the
        /// status and queues a reset.
        /// </summary>
        public virtual void CreateDynamicSectionBox()
        {
            try
            {
                if (_checkBoxDynamicSectionBox != null)
                {
                    if (_checkBoxDynamicSectionBox.Checked)
                    {
                        // Unchecking here raises CheckedChanged again, so the unchecked branch
                        // runs before this method continues.
                        if (cantCreate)
                        {
                            _checkBoxDynamicSectionBox.Checked = false;
                        }

                        _dynamicSectionBoxStatus = true;
                        
                        try
                        {
                            // An empty tree unchecks the box instead of fitting, which again
                            // raises CheckedChanged.
                            if (_bidData != null && _bidData.treeView != null && _bidData.treeView.Nodes != null && _bidData.treeView.Nodes.Count == 0)
                            {
                                _checkBoxDynamicSectionBox.Checked = false;
                            }
                            else
                            {
                                TaskExecutor.Execute(() =>
                                {
                                    BoxLevelsWithSelectedElements();
                                });
                            }
                        }
                        catch
                        {
                        }
                        
                    }
                    else
                    {
                        // Cleared before the reset is queued, so later selection events reset
                        // rather than refit.
                        _dynamicSectionBoxStatus = false;
                        TaskExecutor.Execute(() =>
                        {
                            ResetSectionBox();
                        }); 
                    }
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// A new tree selection refits to the levels of the grid elements while the feature is on,
        /// and otherwise restores the stored box.
        /// </summary>
        public virtual void _bidBrowser_TreeAfterSelect(object sender, EventArgs e)
        {
            try
            {
                if (_dynamicSectionBoxStatus)
                {
                    TaskExecutor.Execute(() =>
                    {
                        BoxLevelsWithSelectedElements();
                    });
                }
                else
                {
                    TaskExecutor.Execute(() =>
                    {
                        ResetSectionBox();
                    });
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// A mouse-down blocks fitting by element selection until the following SelectionChanged
        /// sets _isLoaded again.
        /// </summary>
        private void dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (_checkBoxDynamicSectionBox.Checked && _dynamicSectionBoxStatus)
            {
                _isLoaded = false;
            }            
        }

        private void dataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            SelectionChangedInDataGridView();
        }

        void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            SelectionChangedInDataGridView();
        }
        /// <summary>
        /// Acts only while the checkbox is checked and the status is on. An empty selection leaves
        /// the box unchanged.
        /// </summary>
        void SelectionChangedInDataGridView()
        {
            if (_checkBoxDynamicSectionBox.Checked && _dynamicSectionBoxStatus)
            {
                _isLoaded = true;
                // _isLoaded is set before the selection is read, so the fit that PerformSelection
                // starts is allowed to run.
                List<Element> selectedElements = _bidData.dataGridView.GetSelectedElements();

                if (selectedElements != null && selectedElements.Count > 0)
                {
                    PerformSelection(selectedElements);
                }
            }
        }

        List<long> _selectedElementsIdCache = null;
        /// <summary>
        /// Null or empty lists are ignored. The Id cache is updated before the fit runs, so a fit
        /// that fails does not retry the same selection.
        /// </summary>
        public void PerformSelection(List<Element> elements)
        {
            if (!elements.IsNullOrEmptyIList())
            {
                try
                {
                    List<long> selectionIds = elements.Select(x => x.Id.IntOrLong()).ToList();
                    // A new selection with the same Ids as the cached one is ignored. For
                    // example, a cache of {5,7} followed by a selection of {7,9} refits, and the
                    // cache becomes {7,9}.
                    if (_selectedElementsIdCache == null)
                    {
                        _selectedElementsIdCache = selectionIds;
                    }
                    else if (_selectedElementsIdCache.Count == selectionIds.Count && _selectedElementsIdCache.All(x => selectionIds.Any(s => s == x)))
                    {
                        return;
                    }
                    else
                    {
                        _selectedElementsIdCache = selectionIds;
                    }

                    // Reached only for a selection that differs from the previous one.
                    _bidBrowser_ElementAfterSelect(elements);
                }
                catch { }
            }
        }

        /// <summary>
        /// With the status on, fits around the elements only while _isLoaded is true. With the
        /// status off, every call queues a reset.
        /// </summary>
        public virtual void _bidBrowser_ElementAfterSelect(List<Element> elements)
        {
            try
            {
                if (_dynamicSectionBoxStatus)
                {
                    // The list is captured by the lambda. BoxLevelsWithSelectedElement222 later
                    // removes linked elements from this same list.
                    if (_isLoaded)
                    {
                        TaskExecutor.Execute(() =>
                        {
                            BoxLevelsWithSelectedElement222(elements, _docHolder.CurrentProjectDocument);
                        }); 
                    }
                }
                else
                {
                    TaskExecutor.Execute(() =>
                    {
                        ResetSectionBox();
                    }); 
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Saves the checkbox state for the session when the dialog ended with OK or runs as
        /// External. In every case a reset of the section box is queued.
        /// </summary>
        public void BidDataForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A sender that is not a Form throws here. The error is swallowed and only the
                // save is skipped.
                if ((sender as Form).DialogResult == DialogResult.OK || FormDialogType == FormDialogType.External)
                {
                    try
                    {
                        this.SetDynamicSectionBoxSessionValue();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            // Kept in its own try, so the reset is still queued when the save above fails.
            try
            {
                TaskExecutor.Execute(() =>
                {
                    ResetSectionBox();
                });
            }
            catch
            {
            }
        }
        #endregion

        #region Self Behaviour

        #endregion

        #endregion
    }
}
