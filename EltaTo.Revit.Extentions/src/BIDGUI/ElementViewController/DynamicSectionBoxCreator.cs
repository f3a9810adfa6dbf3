/*
 * Ties a Revit 3D view's section box to the elements listed in a bid data grid or tree. While the
 * dynamic checkbox is on, it clips the view vertically between the levels of those elements, or
 * around the selected elements. When the checkbox is off, or the form closes, it restores the box
 * captured at construction. The constructor records the active View3D together with its original
 * box and clip flag. Tree, grid, checkbox and form events route through
 * TaskExecutor.ExecuteTaskModalOrModless to the box-setting methods. Each box-setting method
 * writes inside a sub-transaction, wrapped in an outer transaction when FormDialogType is Modal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using EltaTo.ElementExtentions;
using EltaTo.Global;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using EltaTo.Revit.Extentions.BIDGUI.UserControls;
using EltaTo.Utilities.RevitDialogs;
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Revit.Extentions.BIDGUI.Utils;
using EltaTo.Geometry;
using EltaTo.ElementUtils;
using Ac.Mui;
namespace EltaTo.Revit.Extentions.BIDGUI.ElementViewController
{
	public class DynamicSectionBoxCreator
	{
		/// <summary>
		/// Supplies the project document, UiApp, linked-document info and the transaction calls
		/// that every box-setting method goes through.
		/// </summary>
		protected DocumentContainer _docHolder;

		/// <summary>
		/// Null when the first constructor is used. In that case CreateDynamicSectionBoxControl
		/// does nothing, and BoxLevelsWithSelectedElements reads elements from DefinedDataGridView
		/// instead.
		/// </summary>
		protected UcBidData _bidData;

		/// <summary>
		/// When true, tree and grid selections re-box the view; when false, those same events call
		/// ResetSectionBox. CreateDynamicSectionBox sets it from the checkbox state.
		/// </summary>
		protected bool _dynamicSectionBoxStatus;

		/// <summary>
		/// SelectionChangedInDataGridView sets this to true and a grid mouse-down clears it.
		/// _bidBrowser_ElementAfterSelect boxes the selected elements only while it is true.
		/// </summary>
		public bool _isLoaded;

		protected CheckBox _checkBoxDynamicSectionBox;

		/// <summary>
		/// Passed to every TaskExecutor.ExecuteTaskModalOrModless call; a non-blank constructor
		/// argument replaces it.
		/// </summary>
		public string ModelessDomainName = "EltaTo.Revit.Extentions.Modeless_Task_Executor";

		/// <summary>
		/// When Modal, each box method opens and closes its own outer transaction; otherwise it
		/// only starts and commits sub-transactions.
		/// </summary>
		public FormDialogType FormDialogType = FormDialogType.Modal;

		private string checkStateSavingCode = "DynamicSectionBoxChecked";

		/// <summary>
		/// Static, so a saved checkbox state outlives this instance and is shared by every instance
		/// in the same app domain. It is keyed by ConfigAppDomain.GetComponentName().
		/// </summary>
		private static Dictionary<string, bool> _dynCheckboxpersistance;

		/// <summary>
		/// Column name used with DefinedDataGridView to read row elements when no _bidData is set.
		/// </summary>
		public string DefinedDataGridViewElementColumn { get; set; }

		public DataGridView DefinedDataGridView { get; set; }

		public bool DynamicSectionBoxStatus
		{
			get
			{
				return _dynamicSectionBoxStatus;
			}
			set
			{
				_dynamicSectionBoxStatus = value;
			}
		}

		public CheckBox CheckBoxDynamicSectionBox
		{
			get
			{
				return _checkBoxDynamicSectionBox;
			}
			set
			{
				_checkBoxDynamicSectionBox = value;
			}
		}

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
		/// Sets Checked only when the saved value is true, so a saved false leaves the checkbox as
		/// it is. Turning Checked on raises CheckedChanged, which runs CreateDynamicSectionBox at
		/// once. Any exception, such as a null checkbox, is swallowed.
		/// </summary>
		public void GetDynamicSectionBoxSessionValue()
		{
			try
			{
				bool isChecked = false;
				string componentName = ConfigAppDomain.GetComponentName();
				if (DynCheckboxpersistance.ContainsKey(componentName))
				{
					isChecked = DynCheckboxpersistance[componentName];
				}
				if (isChecked)
				{
					CheckBoxDynamicSectionBox.Checked = isChecked;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns true whenever a value was saved for this component, whether that value is true
		/// or false.
		/// </summary>
		public bool IsDynamicSectionBoxSessionValueAvailable()
		{
			try
			{
				string componentName = ConfigAppDomain.GetComponentName();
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
		/// Inserts or overwrites the current checkbox state for this component;
		/// BidDataForm_FormClosing calls it.
		/// </summary>
		public void SetDynamicSectionBoxSessionValue()
		{
			try
			{
				string componentName = ConfigAppDomain.GetComponentName();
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

		/// <summary>
		/// Written by InitAndCheckFor3dView only while it is still null, so the first captured box
		/// is kept; ResetSectionBox writes it back to _view3d.
		/// </summary>
		private BoundingBoxXYZ _originalBox { get; set; }

		public BoundingBoxXYZ OriginalBox
		{
			get
			{
				return _originalBox;
			}
			set
			{
				_originalBox = value;
			}
		}

		/// <summary>
		/// Clip-box-active flag captured with the original box and restored alongside it.
		/// </summary>
		private bool _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE { get; set; }

		public bool OriginalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE
		{
			get
			{
				return _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE;
			}
			set
			{
				_originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE = value;
			}
		}

		/// <summary>
		/// The 3D view that was active at construction; ResetSectionBox restores this view's
		/// original box.
		/// </summary>
		private View3D _view3d { get; set; }

		/// <summary>
		/// Returns the active view as a View3D, or null when it is not 3D or on any exception. Any
		/// other 3D view, with a different Id from _view3d, is added once to _allModifiedViews so
		/// ResetSectionBox can toggle its clipping later. If _view3d is null while a 3D view is
		/// active, the Id comparison throws and null is returned.
		/// </summary>
		public View3D Current3DView
		{
			get
			{
				try
				{
					View3D view3D = _docHolder.CurrentProjectDocument.ActiveView as View3D;
					if (view3D != null && view3D.Id != _view3d.Id && !_allModifiedViews.Any((View3D x) => x.Id == view3D.Id))
					{
						_allModifiedViews.Add(view3D);
					}
					return view3D;
				}
				catch
				{
				}
				return null;
			}
		}

		/// <summary>
		/// Set when the view active at initialisation is not 3D. ResetSectionBox then does nothing,
		/// and CreateDynamicSectionBox unchecks the checkbox.
		/// </summary>
		public bool cantCreate;

		private List<View3D> _allModifiedViews = new List<View3D>();

		public DynamicSectionBoxCreator(DocumentContainer docHolder, string modellesDomainName = "")
		{
			if (!string.IsNullOrWhiteSpace(modellesDomainName))
			{
				ModelessDomainName = modellesDomainName;
			}
			_docHolder = docHolder;
			InitAndCheckFor3dView();
		}

		/// <summary>
		/// Hooks form closing and tree selection; grid mouse-down and selection-changed are hooked
		/// only when setSectionBoxOnRowSelection is true. A missing form only skips the closing
		/// hook, but a failure in the second block also skips InitAndCheckFor3dView.
		/// </summary>
		public DynamicSectionBoxCreator(UcBidData bidData, DocumentContainer docHolder, string modellesDomainName = "", bool setSectionBoxOnRowSelection = false)
		{
			if (!string.IsNullOrWhiteSpace(modellesDomainName))
			{
				ModelessDomainName = modellesDomainName;
			}
			_bidData = bidData;
			_docHolder = docHolder;
			try
			{
				_bidData.FindForm().FormClosing += BidDataForm_FormClosing;
			}
			catch
			{
			}
			try
			{
				_bidData.TreeAfterSelect += _bidBrowser_TreeAfterSelect;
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
		/// Captures the active View3D and, on the first successful call only, its section box and
		/// clip flag; a non-3D active view sets cantCreate instead.
		/// </summary>
		private void InitAndCheckFor3dView()
		{
			try
			{
				_view3d = _docHolder.CurrentProjectDocument.ActiveView as View3D;
				if (_view3d == null)
				{
					cantCreate = true;
					return;
				}
				cantCreate = false;
				if (_originalBox == null)
				{
					_originalBox = BoundingBoxUtils.GetSectionBox(_view3d);
					_originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE = _view3d.GetParameterValueAsBooleanNotNullable(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Puts the checkbox in cell 0,0 of tableLayoutPanelDynamic. The CheckedChanged handler is
		/// attached before the saved state is restored, so a saved true state applies the box
		/// immediately.
		/// </summary>
		public virtual void CreateDynamicSectionBoxControl()
		{
			if (_bidData == null)
			{
				return;
			}
			try
			{
				_bidData.tableLayoutPanelDynamic.SuspendLayout();
				_checkBoxDynamicSectionBox = new CheckBox();
				_checkBoxDynamicSectionBox.Name = "checkBoxDynamicSectionBox";
				_checkBoxDynamicSectionBox.Text = Ac.Mui.Localization.GetString("checkBoxDynamicSectionBox");
				_checkBoxDynamicSectionBox.AutoSize = true;
				_checkBoxDynamicSectionBox.Anchor = AnchorStyles.Left;
				_checkBoxDynamicSectionBox.BringToFront();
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

		/// <summary>
		/// Keeps the current box's X and Y and replaces only its Z range. With selected levels at 0
		/// and 10 and other levels at 20 and 30, the bottom is 0-1=-1 and the top is 20-1=19. With
		/// no level above 10, the top is 100-1=99.
		/// </summary>
		public virtual void BoxLevelsWithSelectedElements()
		{
			if (FormDialogType == FormDialogType.Modal)
			{
				_docHolder.StartTransaction(Ac.Mui.Localization.GetString("menuItemUnhideHiddenElements"));
			}
			try
			{
				IList<Element> levelElements = new FilteredElementCollector(_docHolder.CurrentProjectDocument).OfClass(typeof(Level)).ToElements();
				if (levelElements == null || levelElements.Count <= 0)
				{
					return;
				}
				List<Level> levels = new List<Level>();
				foreach (Level levelItem in levelElements)
				{
					if (levelItem != null)
					{
						levels.Add(levelItem);
					}
				}
				if (levels == null || levelElements.Count <= 0)
				{
					return;
				}
				List<Level> selectedLevels = new List<Level>();
				// Row elements come from _bidData's grid if present, otherwise from
				// DefinedDataGridView using DefinedDataGridViewElementColumn.
				List<Element> rowElements = null;
				if (_bidData != null)
				{
					rowElements = BidDataUtils.GetGridViewRowsElements(_bidData.dataGridView);
				}
				else if (DefinedDataGridView != null)
				{
					rowElements = BidDataUtils.GetGridViewRowsElements(DefinedDataGridView, DefinedDataGridViewElementColumn);
				}
				if (rowElements != null && rowElements.Count > 0)
				{
					// Duplicate levels are kept, which does no harm because only the lowest and
					// highest elevations are used.
					foreach (Element rowElement in rowElements)
					{
						if (rowElement != null)
						{
							Level elementLevel = rowElement.GetLevel();
							if (elementLevel != null)
							{
								selectedLevels.Add(elementLevel);
							}
						}
					}
				}
				if (selectedLevels == null || selectedLevels.Count <= 0)
				{
					return;
				}
				View3D view3D = Current3DView;
				if (view3D == null)
				{
					return;
				}
				_docHolder.StartSubTransaction();
				// Clipping is switched off, the document regenerated, and clipping switched back
				// on before the new box is written.
				view3D.SetParameterValue(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, false);
				view3D.Document.RegenerateDocument();
				view3D.SetParameterValue(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, true);
				IEnumerable<Level> orderedLevels = from level in selectedLevels
					orderby level.ProjectElevation
					select level;
				if (orderedLevels.Count() == 0)
				{
					orderedLevels = levels;
				}
				double minElevation = orderedLevels.ElementAt(0).ProjectElevation;
				double maxSelected = orderedLevels.ElementAt(orderedLevels.Count() - 1).ProjectElevation;
				// The top is the nearest level strictly above the highest selected level, or 100
				// when none exists; both bounds are then lowered by 1.
				double maxElevation = ((!levels.Where((Level level) => level.ProjectElevation > maxSelected).Any()) ? 100.0 : levels.Where((Level level) => level.ProjectElevation > maxSelected).Min((Level x) => x.ProjectElevation));
				minElevation -= 1.0;
				maxElevation -= 1.0;
				BoundingBoxXYZ sectionBox = BoundingBoxUtils.GetSectionBox(view3D);
				// SetSectionBox edits sectionBox in place; the next line then writes it to the
				// view.
				SetSectionBox(sectionBox, new XYZ(sectionBox.Min.X, sectionBox.Min.Y, minElevation), new XYZ(sectionBox.Max.X, sectionBox.Max.Y, maxElevation));
				BoundingBoxUtils.SetSectionBox(view3D, sectionBox);
				_docHolder.CommitSubTransaction(rollback: false);
				_docHolder.RegenerateWithRefreshActiveView();
				if (FormDialogType == FormDialogType.Modal)
				{
					_docHolder.CommitTransaction(rollback: false);
				}
			}
			catch
			{
			}
			finally
			{
				_docHolder.CommitSubTransaction(rollback: true);
				if (FormDialogType == FormDialogType.Modal)
				{
					_docHolder.CommitTransaction(rollback: true);
				}
			}
		}

		/// <summary>
		/// Edits currentBox in place and does nothing if it is null. When the box has a Transform,
		/// X and Y are taken as given, but Z is replaced by the point's Z after mapping through the
		/// inverse transform. For example, a transform lifting the origin to Z=5 turns a world Z of
		/// -1 into -6.
		/// </summary>
		private void SetSectionBox(BoundingBoxXYZ currentBox, XYZ min, XYZ max)
		{
			try
			{
				if (currentBox == null)
				{
					return;
				}
				if (currentBox.Transform != null)
				{
					currentBox.Min = min.GetXYZWithZ(currentBox.Transform.Inverse.OfPoint(min).Z);
					currentBox.Max = max.GetXYZWithZ(currentBox.Transform.Inverse.OfPoint(max).Z);
					currentBox.Enabled = true;
					return;
				}
				currentBox.Min = min;
				currentBox.Max = max;
				currentBox.Enabled = true;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Boxes the union of the given elements' bounding boxes, padded horizontally by Expand3
		/// and adjusted vertically, then shows the host elements. Listed Revit task dialogs are
		/// suppressed while it runs.
		/// </summary>
		public void BoxLevelsWithSelectedElement222(List<Element> elements, Document document)
		{
			_docHolder.UiApp.DialogBoxShowing += UiApp_DialogBoxShowing;
			if (FormDialogType == FormDialogType.Modal)
			{
				_docHolder.StartTransaction(Ac.Mui.Localization.GetString("menuItemUnhideHiddenElements"));
			}
			try
			{
				if (Current3DView != null)
				{
					_docHolder.StartSubTransaction();
					if (elements != null && elements.Count > 0)
					{
						Outline outline = null;
						foreach (Element element in elements)
						{
							if (element == null)
							{
								continue;
							}
							BoundingBoxXYZ boundingBox = element.GetBoundingBox();
							if (boundingBox == null)
							{
								continue;
							}
							XYZ min = boundingBox.Min;
							XYZ max = boundingBox.Max;
							if (_docHolder.IsElementLinked(element))
							{
								// Linked elements' bounding boxes are mapped through their link
								// instance transform into host coordinates, so they can join the
								// same outline.
								DocumentInfo linkedDocument = DocumentInfo.GetLinkedDocument(_docHolder.LinkedDocumentsInfo, element);
								if (linkedDocument != null && linkedDocument.LinkDocInst != null)
								{
									Transform transform = linkedDocument.LinkDocInst.GetTransform();
									if (transform != null)
									{
										min = transform.OfPoint(min);
										max = transform.OfPoint(max);
									}
								}
							}
							// The first usable box seeds the outline; each later box extends it
							// with its two corners.
							if (outline == null)
							{
								outline = new Outline(min, max);
								continue;
							}
							outline.AddPoint(min);
							outline.AddPoint(max);
						}
						if (outline != null)
						{
							XYZ minimumPoint = outline.MinimumPoint;
							XYZ maximumPoint = outline.MaximumPoint;
							// Shallow outlines grow by 1 above and below, so Z 0..2 becomes -1..3.
							// Outlines 4 or more deep lose 0.5 at the top, so 0..10 becomes
							// 0..9.5. Depths from 3 up to 4 stay as they are.
							if (Math.Abs(minimumPoint.Z - maximumPoint.Z) < 3.0)
							{
								minimumPoint = new XYZ(outline.MinimumPoint.X, outline.MinimumPoint.Y, outline.MinimumPoint.Z - 1.0);
								maximumPoint = new XYZ(outline.MaximumPoint.X, outline.MaximumPoint.Y, outline.MaximumPoint.Z + 1.0);
							}
							else if (Math.Abs(minimumPoint.Z - maximumPoint.Z) >= 4.0)
							{
								minimumPoint = new XYZ(outline.MinimumPoint.X, outline.MinimumPoint.Y, outline.MinimumPoint.Z);
								maximumPoint = new XYZ(outline.MaximumPoint.X, outline.MaximumPoint.Y, outline.MaximumPoint.Z - 0.5);
							}
							// No box is written when the outline's diagonal is 0.1 or shorter.
							if (minimumPoint.DistanceTo(maximumPoint) > 0.1)
							{
								XYZ boxMin = minimumPoint;
								XYZ boxMax = maximumPoint;
								// Both direction vectors start at boxMin: directionX points toward
								// the corner at max Y, and directionY toward the corner at max X.
								// Both are flattened to Z=0 before going to Expand3 with 5.0.
								XYZ cornerY = new XYZ(boxMin.X, boxMax.Y, boxMin.Z);
								XYZ directionX = VectorUtils.GetVector(boxMin, cornerY);
								XYZ cornerX = new XYZ(boxMax.X, boxMin.Y, boxMin.Z);
								XYZ directionY = VectorUtils.GetVector(boxMin, cornerX);
								directionX = directionX.GetXYZWithZ(0.0);
								directionY = directionY.GetXYZWithZ(0.0);
								BoundingBoxXYZ expandedBox = new BoundingBoxXYZ
								{
									Min = boxMin,
									Max = boxMax,
									Enabled = true
								};
								expandedBox.Expand3(directionX, directionY, 5.0);
								boxMin = expandedBox.Min;
								boxMax = expandedBox.Max;
								// Whatever Expand3 did to Z, the bottom and top are reset to the
								// range computed above.
								boxMin = boxMin.GetXYZWithZ(minimumPoint.Z);
								boxMax = boxMax.GetXYZWithZ(maximumPoint.Z);
								BoundingBoxXYZ sectionBox = new BoundingBoxXYZ
								{
									Min = boxMin,
									Max = boxMax,
									Enabled = true
								};
								SetSectionBox(sectionBox, boxMin, boxMax);
								Current3DView.SetSectionBox(sectionBox);
							}
						}
					}
					_docHolder.CommitSubTransaction(rollback: false);
					_docHolder.RegenerateWithRefreshActiveView();
					// Linked elements are removed from the caller's list itself, so only host
					// elements reach ShowElements.
					if (!CollectionUtils.IsNullOrEmptyIList(elements))
					{
						elements.RemoveAll((Element x) => _docHolder.IsElementLinked(x));
						if (!CollectionUtils.IsNullOrEmptyIList(elements))
						{
							elements.ShowElements();
						}
					}
					if (FormDialogType == FormDialogType.Modal)
					{
						_docHolder.CommitTransaction(rollback: false);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (FormDialogType == FormDialogType.Modal)
				{
					_docHolder.CommitTransaction(rollback: true);
				}
			}
			// This line is reached whether the try succeeded or failed, because every exception is
			// caught, so the dialog handler added at the start is always removed.
			_docHolder.UiApp.DialogBoxShowing -= UiApp_DialogBoxShowing;
		}

		private void UiApp_DialogBoxShowing(object sender, DialogBoxShowingEventArgs e)
		{
			try
			{
				// Only task dialogs whose message exactly matches an entry in
				// RevitDialogSupressor.supressDialogTexts are answered, using result code 1002.
				if (e is TaskDialogShowingEventArgs taskDialogShowingEventArgs && RevitDialogSupressor.supressDialogTexts.Any((string x) => x == taskDialogShowingEventArgs.Message))
				{
					taskDialogShowingEventArgs.OverrideResult(1002);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Draws a 6 by 6 box centred on point in X and Y. In Z it runs from the level found at
		/// point.Z minus 1 up to the next higher level minus 1, or to 99 when none exists. With
		/// point (10,20,12), a level at 10 and the next at 20, Min is (7,17,9). Max comes from
		/// GetXYZMax of the corners (13,23,9) and (7,17,19).
		/// </summary>
		public void BoxLevelsAndPointWithSelectedElement(List<Element> elements, Element host, XYZ point, Document document)
		{
			if (FormDialogType == FormDialogType.Modal)
			{
				_docHolder.StartTransaction(Ac.Mui.Localization.GetString("menuItemUnhideHiddenElements"));
			}
			try
			{
				View3D view3D = Current3DView;
				if (view3D == null)
				{
					return;
				}
				_docHolder.StartSubTransaction();
				Level levelByElevation = LevelUtils.GetLevelByElevation(point.Z, false, document, true);
				double bottomElevation = levelByElevation.ProjectElevation;
				double maxSelected = levelByElevation.ProjectElevation;
				double topElevation = ((!document.GetAllLevels().Where((Level level) => level.ProjectElevation > maxSelected).Any()) ? 100.0 : document.GetAllLevels().Where((Level level) => level.ProjectElevation > maxSelected).Min((Level x) => x.ProjectElevation));
				bottomElevation -= 1.0;
				topElevation -= 1.0;
				XYZ firstCorner = point + XYZ.BasisX * 3.0 + XYZ.BasisY * 3.0;
				XYZ secondCorner = point + XYZ.BasisX.Negate() * 3.0 + XYZ.BasisY.Negate() * 3.0;
				firstCorner = firstCorner.GetXYZWithZ(bottomElevation);
				secondCorner = secondCorner.GetXYZWithZ(topElevation);
				BoundingBoxXYZ sectionBox = new BoundingBoxXYZ
				{
					Min = new XYZ(Math.Min(firstCorner.X, secondCorner.X), Math.Min(firstCorner.Y, secondCorner.Y), Math.Min(firstCorner.Z, secondCorner.Z)),
					Max = firstCorner.GetXYZMax(secondCorner),
					Enabled = true
				};
				BoundingBoxUtils.SetSectionBox(view3D, sectionBox);
				_docHolder.CommitSubTransaction(rollback: false);
				_docHolder.RegenerateWithRefreshActiveView();
				// The host is shown and selected only after the new box is committed and the view
				// refreshed.
				if (host != null)
				{
					new List<Element> { host }.ShowAndSelectElements();
				}
				if (FormDialogType == FormDialogType.Modal)
				{
					_docHolder.CommitTransaction(rollback: false);
				}
			}
			catch
			{
			}
			finally
			{
				if (FormDialogType == FormDialogType.Modal)
				{
					_docHolder.CommitTransaction(rollback: true);
				}
			}
		}

		/// <summary>
		/// Restores _view3d's captured box and clip flag. Every other recorded 3D view only has
		/// clipping switched off, regenerated, and switched on again; their boxes are not restored.
		/// </summary>
		public virtual void ResetSectionBox()
		{
			try
			{
				if (!cantCreate)
				{
					if (FormDialogType == FormDialogType.Modal)
					{
						_docHolder.StartTransaction(Ac.Mui.Localization.GetString("menuItemUnhideHiddenElements"));
					}
					_docHolder.StartSubTransaction();
					if (_view3d != null && _originalBox != null)
					{
						BoundingBoxUtils.SetSectionBox(_view3d, _originalBox);
						_view3d.SetParameterValue(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE);
					}
					if (_allModifiedViews != null && _allModifiedViews.Count > 0)
					{
						try
						{
							_allModifiedViews.ForEach(delegate(View3D x)
							{
								x.SetParameterValue(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, false);
							});
							_docHolder.RegenerateDocument();
							_allModifiedViews.ForEach(delegate(View3D x)
							{
								x.SetParameterValue(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, true);
							});
						}
						catch
						{
						}
					}
					_docHolder.CommitSubTransaction(rollback: false);
					_docHolder.RegenerateWithRefreshActiveView();
					if (FormDialogType == FormDialogType.Modal)
					{
						_docHolder.CommitTransaction(rollback: false);
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (FormDialogType == FormDialogType.Modal)
				{
					_docHolder.CommitTransaction(rollback: true);
				}
			}
		}

		public virtual void checkBoxDynamicSectionBox_CheckedChanged(object sender, EventArgs e)
		{
			CreateDynamicSectionBox();
		}

		/// <summary>
		/// When checked with cantCreate set, setting Checked to false re-enters this method through
		/// CheckedChanged and takes the reset branch.
		/// </summary>
		public virtual void CreateDynamicSectionBox()
		{
			try
			{
				if (_checkBoxDynamicSectionBox == null)
				{
					return;
				}
				if (_checkBoxDynamicSectionBox.Checked)
				{
					if (cantCreate)
					{
						_checkBoxDynamicSectionBox.Checked = false;
					}
					_dynamicSectionBoxStatus = true;
					try
					{
						// An empty tree unchecks the checkbox instead of boxing, which again
						// re-enters this method through CheckedChanged.
						if (_bidData != null && _bidData.treeView != null && _bidData.treeView.Nodes != null && _bidData.treeView.Nodes.Count == 0)
						{
							_checkBoxDynamicSectionBox.Checked = false;
						}
						else
						{
							TaskExecutor.ExecuteTaskModalOrModless(delegate
							{
								BoxLevelsWithSelectedElements();
							}, ModelessDomainName);
						}
					}
					catch
					{
					}
				}
				else
				{
					_dynamicSectionBoxStatus = false;
					TaskExecutor.ExecuteTaskModalOrModless(delegate
					{
						ResetSectionBox();
					}, ModelessDomainName);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// A tree selection re-boxes to the levels of the grid elements while dynamic mode is on,
		/// and restores the original box otherwise.
		/// </summary>
		public virtual void _bidBrowser_TreeAfterSelect(object sender, EventArgs e)
		{
			try
			{
				if (_dynamicSectionBoxStatus)
				{
					TaskExecutor.ExecuteTaskModalOrModless(delegate
					{
						BoxLevelsWithSelectedElements();
					}, ModelessDomainName);
				}
				else
				{
					TaskExecutor.ExecuteTaskModalOrModless(delegate
					{
						ResetSectionBox();
					}, ModelessDomainName);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Dereferences the checkbox, so CreateDynamicSectionBoxControl must have run before grid
		/// events arrive.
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

		private void dataGridView_SelectionChanged(object sender, EventArgs e)
		{
			// The id cache is cleared before handling, so PerformSelection's overlap check
			// compares against nothing and always boxes a non-empty selection.
			List<Element> selectedElements = BidDataUtils.GetSelectedElements(_bidData.dataGridView);
			if (selectedElements != null && selectedElements.Count > 0)
			{
				_selectedElementsIdCache?.Clear();
				SelectionChangedInDataGridView();
			}
		}

		/// <summary>
		/// Ids of the last selection passed on for boxing; PerformSelection uses them to skip
		/// repeated selections.
		/// </summary>
		private List<long> _selectedElementsIdCache { get; set; }

		private void SelectionChangedInDataGridView()
		{
			if (_checkBoxDynamicSectionBox.Checked && _dynamicSectionBoxStatus)
			{
				_isLoaded = true;
				List<Element> selectedElements = BidDataUtils.GetSelectedElements(_bidData.dataGridView);
				if (selectedElements != null && selectedElements.Count > 0)
				{
					PerformSelection(selectedElements);
				}
			}
		}

		/// <summary>
		/// Skips the selection when any of its ids is already cached. With the cache {5,7}, the
		/// selection {7,9} returns early, while {8} replaces the cache and is boxed. Ids come from
		/// IntOrLong.
		/// </summary>
		public void PerformSelection(List<Element> elements)
		{
			if (CollectionUtils.IsNullOrEmptyIList(elements))
			{
				return;
			}
			try
			{
				List<long> selectionIds = elements.Select((Element x) => x.Id.IntOrLong()).ToList();
				if (_selectedElementsIdCache == null)
				{
					_selectedElementsIdCache = selectionIds;
				}
				else
				{
					if (_selectedElementsIdCache.Any((long x) => selectionIds.Any((long s) => s == x)))
					{
						return;
					}
					_selectedElementsIdCache = selectionIds;
				}
				_bidBrowser_ElementAfterSelect(elements);
			}
			catch
			{
			}

		}

		/// <summary>
		/// In dynamic mode it boxes only after a selection has set _isLoaded; outside dynamic mode
		/// every call restores the original box.
		/// </summary>
		public virtual void _bidBrowser_ElementAfterSelect(List<Element> elements)
		{
			try
			{
				if (_dynamicSectionBoxStatus)
				{
					if (_isLoaded)

					{
						TaskExecutor.ExecuteTaskModalOrModless(delegate
						{
							BoxLevelsWithSelectedElement222(elements, _docHolder.CurrentProjectDocument);
						}, ModelessDomainName);
					}
				}
				else
				{
					TaskExecutor.ExecuteTaskModalOrModless(delegate
					{
						ResetSectionBox();
					}, ModelessDomainName);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Saves the checkbox state when the dialog result is OK or the form is modal, then always
		/// schedules ResetSectionBox. A sender that is not a Form throws, and the save is skipped.
		/// </summary>
		public void BidDataForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				if ((sender as System.Windows.Forms.Form).DialogResult == DialogResult.OK || FormDialogType == FormDialogType.Modal)
				{
					try
					{
						SetDynamicSectionBoxSessionValue();
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
			try
			{
				TaskExecutor.ExecuteTaskModalOrModless(delegate
				{
					ResetSectionBox();
				}, ModelessDomainName);
			}
			catch
			{
			}
		}
	}
}
