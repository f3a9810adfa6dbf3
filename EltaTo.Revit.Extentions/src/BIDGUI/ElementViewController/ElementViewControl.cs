/*
 * Connects a data grid of Revit elements to the open project: selecting rows selects those
 * elements in Revit, and context commands refresh the view, show the selected elements, isolate
 * them by hiding everything else in the active view, or unhide what was hidden.
 * InitializeConroller registers the commands and hooks grid, browser and form events. The mouse
 * handlers and the column and delete events toggle _isLoaded and _execute, which decide whether a
 * grid selection is pushed to Revit. IsolateElements records each element it hides, and that
 * element's category, in HiddenElements and HiddenCategories. UnhideHiddenElements later reads
 * those lists, unhides through DocumentContainer transactions and clears them, and closing the
 * hosting form triggers it for anything still tracked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.BIDGUI.UserControls;
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using EltaTo.Revit.Extentions.BIDGUI.Utils;
using Ac.Mui;

using GlobalGlobalConstants = EltaTo.BimTreeCore.GlobalConstants;
using GlobalGlobalConstantsUtils = EltaTo.Revit.Extentions.BIDGUI.Utils;
using BimTreeCommandsController = EltaTo.Revit.Extentions.BIDGUI.CommandsController;
using EltaTo.Global;

namespace EltaTo.Revit.Extentions.BIDGUI.ElementViewController
{
    /// <summary>
    /// Several members are virtual, so a derived controller can replace how initialization, showing
    /// and isolation are done.
    /// </summary>
    public class ElementViewControl
    {
        #region Fields protected or public 

        /// <summary>
        /// Supplies the documents, active view, transactions and view refresh used by every Revit
        /// operation here.
        /// </summary>
        protected DocumentContainer _docHolder;
        protected UcBidData _bidData; //bim data browser window, that contain is of data for filtering element brwsing
        /// <summary>
        /// When true, UnhideHiddenElements ignores the tracked elements and instead unhides every
        /// element of a tracked category that is hidden in the active view.
        /// </summary>
        public bool UnhideCategoriesOnly = false;
        protected List<Element> _selectedElements; //values selected in dataGridView
        List<Element> _hiddenElements;//valuse to be hidden in active view
        List<Category> _hiddenCategories;
        /// <summary>
        /// While false, SelectElementsInProject does nothing, so grid selection changes are not
        /// pushed to Revit.
        /// </summary>
        public bool _isLoaded = false; //to track value chanage event handler
        /// <summary>
        /// When true, isolating first unhides what an earlier isolation hid, so HiddenElements
        /// describes only the latest isolation.
        /// </summary>
        public bool UnhideOnIsolate = true;
        #endregion



        #region properties
        string _modelessDomainName = "";
        /// <summary>
        /// Whenever a browser is attached its domain name is returned, and the setter then has no
        /// effect on what is read.
        /// </summary>
        public string ModelessDomainName { get { if ( _bidData != null ) { return _bidData.ModelessDomainName; } return _modelessDomainName; } set { _modelessDomainName = value; } }

        /// <summary>
        /// With External, IsolateElements and UnhideHiddenElements open and commit their own outer
        /// transaction; any other value leaves them with only the sub-transaction.
        /// </summary>
        public FormDialogType FormDialogType = FormDialogType.External;


        /// <summary>
        /// Created on first read, so callers and loops never see null.
        /// </summary>
        public List<Element> HiddenElements { get { if ( _hiddenElements == null ) { _hiddenElements = new List<Element>( ); } return _hiddenElements; } }
        public List<Category> HiddenCategories { get { if ( _hiddenCategories == null ) { _hiddenCategories = new List<Category>( ); } return _hiddenCategories; } }

        #endregion
        public ElementViewControl( DocumentContainer docHolder )
        {
            _docHolder = docHolder;
        }

        public ElementViewControl( UIApplication uiApp )
        {
            // No browser is attached with this constructor, so InitializeConroller and grid
            // selection need the three-argument one.
            _docHolder = new DocumentContainer( uiApp, false, true );
        }
        public ElementViewControl( UcBidData formBidBrowser, string elementObjectColumnName, DocumentContainer docHolder )
        {
            _bidData = formBidBrowser;
            _docHolder = docHolder;
        }


        #region Initialize_ViewController 
        /// <summary>
        /// Dereferences _bidData without a check, so it needs a browser from the constructor and
        /// should run once, since each call adds the commands, menu items and handlers again.
        /// </summary>
        public virtual void InitializeConroller( )
        {
            //initialize command controller commands and attach event handlers
            if ( _bidData.CommandsController != null )
            {
                // Each command pairs a menu-item name constant with its click handler; a context
                // menu item is created below for each of the four names.
                _bidData.CommandsController._commandManager.Commands.Add( new EltaTo.Revit.Extentions.BIDGUI.CommandManager.Command(  GlobalGlobalConstants.menuItemRefreshView
                    , menuItemRefreshView_Click, null ) );

                _bidData.CommandsController._commandManager.Commands.Add( new EltaTo.Revit.Extentions.BIDGUI.CommandManager.Command( GlobalGlobalConstants.menuItemShowElementById
                    , menuItemShowElementById_Click, null ) );
                _bidData.CommandsController._commandManager.Commands.Add( new EltaTo.Revit.Extentions.BIDGUI.CommandManager.Command( GlobalGlobalConstants.menuItemIsolateSelectedElementsInActiveView
                    , menuItemIsolateSelectedElementsInActiveView_Click, null ) );
                _bidData.CommandsController._commandManager.Commands.Add( new EltaTo.Revit.Extentions.BIDGUI.CommandManager.Command( GlobalGlobalConstants.menuItemUnhideHiddenElements
                    , menuItemUnhideHiddenElements_Click, null ) );


                ToolStripMenuItem toolStripMenuItem_menuItemRefreshView = BimTreeCommandsController.BidDataCommandsController.CreateToolStripMenuItem( GlobalGlobalConstants.menuItemRefreshView, GlobalGlobalConstants.menuItemRefreshView, "", "" );
                _bidData.CommandsController._contextMenuItems.Add( toolStripMenuItem_menuItemRefreshView.Name, toolStripMenuItem_menuItemRefreshView );

                ToolStripMenuItem toolStripMenuItem_menuItemShowElementById = BimTreeCommandsController.BidDataCommandsController.CreateToolStripMenuItem( GlobalGlobalConstants.menuItemShowElementById, GlobalGlobalConstants.menuItemShowElementById, "", "" );
                _bidData.CommandsController._contextMenuItems.Add( toolStripMenuItem_menuItemShowElementById.Name, toolStripMenuItem_menuItemShowElementById );

                ToolStripMenuItem toolStripMenuItem_menuItemIsolateSelectedElementsInActiveView = BimTreeCommandsController.BidDataCommandsController.CreateToolStripMenuItem( GlobalGlobalConstants.menuItemIsolateSelectedElementsInActiveView, GlobalGlobalConstants.menuItemIsolateSelectedElementsInActiveView, "", "" );
                _bidData.CommandsController._contextMenuItems.Add( toolStripMenuItem_menuItemIsolateSelectedElementsInActiveView.Name, toolStripMenuItem_menuItemIsolateSelectedElementsInActiveView );

                ToolStripMenuItem toolStripMenuItem_menuItemUnhideHiddenElements = BimTreeCommandsController.BidDataCommandsController.CreateToolStripMenuItem( GlobalGlobalConstants.menuItemUnhideHiddenElements, GlobalGlobalConstants.menuItemUnhideHiddenElements, "", "" );
                _bidData.CommandsController._contextMenuItems.Add( toolStripMenuItem_menuItemUnhideHiddenElements.Name, toolStripMenuItem_menuItemUnhideHiddenElements );
            }
            //set event handlers
            _bidData.BeforeSelectColumns += new EventHandler( DisableSelection );
            // Each Before event suspends selection syncing and each After event resumes it and
            // reselects, so rows changing during column selection or deletion are not pushed to
            // Revit midway.
            _bidData.AfterSelectColumns += new EventHandler( EnableSelectionAndSelect );
            _bidData.BeforeDelete += new EventHandler( DisableSelection );
            _bidData.AfterDelete += new EventHandler( EnableSelectionAndSelect );

            // A left press suspends syncing and the release reselects once, so dragging across
            // rows updates Revit only when the drag ends.
            _bidData.dataGridView.MouseUp += dataGridView_MouseUp;
            _bidData.dataGridView.MouseDown += dataGridView_MouseDown;

            // FindForm returns null when the browser is not on a form; the resulting exception is
            // swallowed and no closing hook is set.
            try
            {
                _bidData.FindForm().FormClosing += ElementViewControl_FormClosing;
            }
            catch { }
            // Only from here on do grid selections reach Revit.
            _isLoaded = true; //set loaded true toget selected rows;
		}
        #endregion


        #region Event Handlers
        void dataGridView_MouseDown( object sender, MouseEventArgs e )
        {
            // Both mouse handlers do nothing while _execute is false, that is between a Before and
            // an After event.
            if ( e.Button == MouseButtons.Left && _execute )
                _isLoaded = false;
        }
        void dataGridView_MouseUp( object sender, MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Left && _execute )
            {
                _isLoaded = true;
                SelectElementsInProject( true );
            }
        }
        void menuItemRefreshView_Click( object sender, EventArgs e )
        {
            try
            {

                // A failed refresh is ignored.
                _docHolder.RefreshActiveView( );
            }
            catch { }
        }
        public virtual void menuItemShowElementById_Click( object sender, EventArgs e )
        {
             
            ShowElement();
 
        }
        /// <summary>
        /// Reads the grid selection into _selectedElements without a view refresh, keeps the
        /// non-null elements for which IsElementLinked is false against the current project
        /// document, and asks the active UI document to show them. If no selection was ever read
        /// the list is still null, and the outer catch ends the call without showing anything.
        /// </summary>
        public virtual  void ShowElement( )
        {
            try
            {
                SelectElementsInProject( );
                ElementSet toHideElements = new ElementSet( );

                foreach ( Element element in _selectedElements )
                {
                    // Per-element try, so one element that throws does not stop the others from
                    // being shown.
                    try
                    {
                        if ( element != null && !element.IsElementLinked( _docHolder.CurrentProjectDocument ) )
                            toHideElements.Insert( element );
                    }
                    catch { }
                }
                _docHolder.ActiveUiDocument.ShowElements( toHideElements );
            }
            catch { }


        }

		#region menuItemIsolateSelectedElementsInActiveView_Click
		public virtual void menuItemIsolateSelectedElementsInActiveView_Click( object sender, EventArgs e )
        {
            // The isolation runs through TaskExecutor with the modeless domain name instead of
            // directly inside the click.
            TaskExecutor.ExecuteTaskModalOrModless( IsoleteSelectedElementsInDataGrid, ModelessDomainName );

        }
		/// <summary>
		/// Uses the same selection read and filter as ShowElement, and enables the Unhide command
		/// only when at least one element was passed on for isolation.
		/// </summary>
		public void IsoleteSelectedElementsInDataGrid( )
		{
			try
			{
				SelectElementsInProject( );
				List<Element> elementToIsolate = new List<Element>( );
				foreach ( Element element in _selectedElements )
				{
					if ( element != null && !element.IsElementLinked( _docHolder.CurrentProjectDocument ) )
						elementToIsolate.Add( element );
				}
				if ( elementToIsolate != null && elementToIsolate.Count > 0 )
				{
					InitIsolateElements( elementToIsolate );
					if ( _bidData != null && _bidData.CommandsController != null )
					{
						try
						{
							_bidData.CommandsController.EnableCommand( GlobalGlobalConstants.menuItemUnhideHiddenElements, true );
						}
						catch { }
					}

				}
			}
			catch { }

        }

        public virtual void InitIsolateElements( List<Element> elementsToIsolate )
        {
            try
            {
                // Isolation does nothing when there is no active view.
                Autodesk.Revit.DB.View _revitActiveView = _docHolder.ActiveView;
                if ( _revitActiveView != null )
                {
                    IsolateElements( elementsToIsolate, _revitActiveView );
                }
            }
            catch { }
        }

        /// <summary>
        /// Hides every non-type element of the view that is not in elementsToIsolate, records what
        /// it hid and prunes the record afterwards. Example: isolating A in a view showing A, B and
        /// D with C already hidden records B and D; C is skipped, so a later unhide will not reveal
        /// it.
        /// </summary>
        public virtual void IsolateElements( List<Element> elementsToIsolate, Autodesk.Revit.DB.View view )
        {
            if ( FormDialogType == FormDialogType.External )
            {
                _docHolder.StartTransaction( Localization.GetString( "menuItemIsolateSelectedElementsInActiveView" ) );
            }
            try
            {
                _docHolder.StartSubTransaction( );
                // Unhiding first means an element hidden by the previous isolation but now
                // selected becomes visible again instead of staying hidden.
                if ( UnhideOnIsolate && HiddenElements.Count > 0 )
                    UnhideHiddenElements( );


                // The collector is limited to elements visible in this view's document and view
                // id, so elements outside the view are never recorded.
                FilteredElementCollector collector = new FilteredElementCollector( view.Document, view.Id );

                List<ElementId> idsToExclude = elementsToIsolate.ConvertToListOfIds( );
                foreach ( Element el in collector.WhereElementIsNotElementType( ).Excluding( idsToExclude ).ToElements( ) )
                {
                    if ( !el.IsElementLinked( _docHolder.CurrentProjectDocument ) )
                    {
                        // Only hideable, currently visible elements are recorded, keeping elements
                        // the user hid earlier out of the unhide list.
                        if ( el.CanBeHidden( view ) && !el.IsHidden( view ) )
                        {
                            HiddenElements.Add( el );
                            if ( el.Category != null )
                            {
                                // Categories are compared by Id, so each category is stored once
                                // however many of its elements are hidden.
                                if ( !HiddenCategories.Any( c => c.Id == el.Category.Id ) )
                                {
                                    HiddenCategories.Add( el.Category );
                                }
                            }
                        }
                    }
                }

                // A failed HideElements is swallowed here so the commit, regeneration and pruning
                // below still run.
                try
                {
                    view.HideElements( HiddenElements );
                }
                catch { }


                _docHolder.CommitSubTransaction( false );
                // Regeneration comes before pruning so IsHidden below reflects the HideElements
                // call.
                _docHolder.RegenerateWithRefreshActiveView( );
                //remove not hidden/ not need to be hidden element
                HiddenElements.RemoveAll( x => !x.IsHidden( view ) ); //result for preventing them from unhidding
                if ( FormDialogType == FormDialogType.External )
                {
                    _docHolder.CommitTransaction( false );
                }

            }
            catch { }
            finally
            {
                // The finally block runs on success and failure alike, so these commit calls are
                // reached even when a step in the try threw before its own commits.
                _docHolder.CommitSubTransaction( );
                if ( FormDialogType == FormDialogType.External )
                {
                    _docHolder.CommitTransaction( );
                }
            }


        }
		#endregion

		void menuItemUnhideHiddenElements_Click( object sender, EventArgs e )
        {
            UnhideHiddenElementsWithTask( );
        }
        /// <summary>
        /// Does nothing when no elements are tracked, so the Unhide command is disabled only when
        /// an unhide was actually requested.
        /// </summary>
        public void UnhideHiddenElementsWithTask( )
        {
            try
            {
                if ( HiddenElements.Count > 0 )
                {
					// Runs the unhide through the external-event variant of TaskExecutor with the
					// modeless domain name.
					TaskExecutor.ExecuteTaskModalOrModlessWithExternalEvent( UnhideHiddenElements, ModelessDomainName );

					if ( _bidData != null && _bidData.CommandsController != null )
                    {
                        try
                        {
                            _bidData.CommandsController.EnableCommand( GlobalGlobalConstants.menuItemUnhideHiddenElements, false );
                        }
                        catch { }
                    }

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Unhides on the calling thread without going through TaskExecutor.
        /// </summary>
        public void UnhideHiddenElementsWithoutTask( )
        {
            UnhideHiddenElements( );
        }


  

        /// <summary>
        /// Collects the elements to unhide, unhides them in the active view inside the transactions
        /// and clears all tracking. Example: with B and D tracked and D already made visible in
        /// Revit, only B passes the IsHidden check, is unhidden, and both are dropped from the
        /// list.
        /// </summary>
        public void UnhideHiddenElements( )
        {
            try
            {
                // Proceeds with tracked elements, or in categories-only mode with tracked
                // categories; otherwise only the finally block runs.
                if ( !HiddenElements.IsNullOrEmptyIList( ) || ( UnhideCategoriesOnly && !HiddenCategories.IsNullOrEmptyIList( ) ) )
                {
                    List<Element> elementsToUnHide = new List<Element>( );
                    if ( !UnhideCategoriesOnly )
                    {
                        foreach ( Element el in HiddenElements )
                        {
                            try
                            {
                                if ( el != null && !el.IsElementLinked( _docHolder.CurrentProjectDocument ) )
                                {
                                    if ( el.IsHidden( _docHolder.CurrentProjectDocument.ActiveView ) ) //just to ensure that element is dl not visible
                                        elementsToUnHide.Add( el );
                                }
                            }
                            catch { }

                        }
                    }

                    // In this mode every hidden element of a tracked category is unhidden,
                    // including ones that were hidden by other means than this class.
                    if ( UnhideCategoriesOnly && !HiddenCategories.IsNullOrEmptyIList( ) )
                    {
                        foreach ( Category hiddenCategory in HiddenCategories )
                        {
                            try
                            {
                                // Categories are resolved against the whole document, and the
                                // active-view IsHidden check below narrows them down.
                                List<Element> tempElementsToUnHide = _docHolder.Doc.GetElementsOfCategory( hiddenCategory );
                                if ( !tempElementsToUnHide.IsNullOrEmptyIList( ) )
                                {
                                    foreach ( Element el in tempElementsToUnHide )
                                    {
                                        try
                                        {
                                            if ( el != null && !el.IsElementLinked( _docHolder.CurrentProjectDocument ) )
                                            {
                                                if ( el.IsHidden( _docHolder.CurrentProjectDocument.ActiveView ) ) //just to ensure that element is dl not visible
                                                    elementsToUnHide.Add( el );
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                            catch { }
                        }
                    }


                    // When nothing qualifies, nothing is unhidden and the three tracking lists
                    // keep their contents.
                    if ( !elementsToUnHide.IsNullOrEmptyIList( ) ) // -  N.B :: this should always be true
                    {
                        if ( FormDialogType == FormDialogType.External )
                        {
                            _docHolder.StartTransaction( Localization.GetString( "menuItemUnhideHiddenElements" ) );
                        }
                        _docHolder.StartSubTransaction( );
                        // Uses the active view of CurrentProjectDocument, which may differ from
                        // the view isolation worked on if the user switched views; elements not
                        // hidden in this view were already filtered out above.
                        _docHolder.CurrentProjectDocument.ActiveView.UnHideElements( elementsToUnHide );
                        elementsToUnHide.Clear( );
                        // Tracking is reset before the commit, so the lists are empty even if a
                        // later commit step throws.
                        HiddenElements.Clear( );
                        HiddenCategories.Clear();


                        _docHolder.CommitSubTransaction( false );

                        _docHolder.RegenerateWithRefreshActiveView( );
                        if ( FormDialogType == FormDialogType.External )
                        {
                            _docHolder.CommitTransaction( false );
                        }
                    }
                }
            }
            catch { }
            finally
            {
                _docHolder.CommitSubTransaction( );
                if ( FormDialogType == FormDialogType.External )
                {
                    _docHolder.CommitTransaction( );
                }
            }

        }
        #endregion

        #region row selected events

        /// <summary>
        /// Clears both flags, so neither the mouse handlers nor SelectElementsInProject react while
        /// the grid rows are being changed.
        /// </summary>
        public void DisableSelection( object sender, EventArgs e )
        {
            _isLoaded = false;
            _execute = false;
        }
        public void EnableSelectionAndSelect( object sender, EventArgs e )
        {
            try
            {
                _isLoaded = true;
                _execute = true;
                // Sets both flags back before reselecting, since SelectElementsInProject returns
                // at once while _isLoaded is false.
                TaskExecutor.ExecuteTaskModalOrModless( ( ) => SelectElementsInProject( true ), ModelessDomainName );
            }
            catch { }
        }


        /// <summary>
        /// Reads the selected grid rows as elements and selects them in Revit, refreshing the
        /// active view when refresh is true. While _isLoaded is false it leaves _selectedElements
        /// as it was, which may still be null.
        /// </summary>
        public void SelectElementsInProject( bool refresh = false )
        {
            try
            {
                if ( _isLoaded )
                {
                    _selectedElements = _bidData.dataGridView.GetSelectedElements( );
                    if ( !_selectedElements.IsNullOrEmpty( ) )
                    {
                        _docHolder.ActiveUiDocument.SelectElements( _selectedElements, true );
                    }
                    else
                    {
                        // An empty selection leaves Revit's selection untouched but stores an
                        // empty list, so callers iterating _selectedElements see no elements
                        // rather than a null.
                        _selectedElements = new List<Element>( );
                    }
                    if ( refresh )
                    {
                        if ( _docHolder != null )
                        {
                            _docHolder.RefreshActiveView( );
                        }
                    }
                }
            }
            catch { }
        }


        #endregion


        /// <summary>
        /// Unhides anything still tracked when the hosting form closes, so an isolation is not left
        /// in the view.
        /// </summary>
        void ElementViewControl_FormClosing( object sender, FormClosingEventArgs e )
        {
            try
            {
                if ( HiddenElements.Count > 0 )
                {
                    TaskExecutor.ExecuteTaskModalOrModless( UnhideHiddenElements, ModelessDomainName );
                }
            }
            catch { }
        }

        /// <summary>
        /// Gate for the grid mouse handlers; DisableSelection clears it and
        /// EnableSelectionAndSelect sets it again.
        /// </summary>
        public bool _execute = true;
    }
}
