using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// Holds the open document (and the application it belongs to) that a tool works on.
    /// </summary>
    public class DocumentContainer
    {
        public DocumentContainer()
        {
        }

        /// <summary>
        /// The application's active document.
        /// </summary>
        public DocumentContainer(UIApplication uiApp, bool includeLinkedDocuments = false, bool activeDocumentOnly = false)
        {
            UiApp = uiApp;
            UiDoc = uiApp?.ActiveUIDocument;
            Doc = UiDoc?.Document;
            if (includeLinkedDocuments && Doc != null)
            {
                LinkedDocumentsInfo = new FilteredElementCollector(Doc).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                    .Where(link => link.GetLinkDocument() != null)
                    .Select(link => new DocumentInfo { LinkDocInst = link })
                    .ToList();
            }
        }

        public Document Doc { get; set; }

        /// <summary>
        /// The unit system the document shows its values in.
        /// </summary>
        public DisplayUnit DisplayUnitSystem => Doc.DisplayUnitSystem;

        public UIDocument UiDoc { get; set; }

        public UIApplication UiApp { get; set; }

        /// <summary>
        /// The document as the user interface shows it (the same as UiDoc).
        /// </summary>
        public UIDocument ActiveUiDocument => UiDoc;
    

        /// <summary>
        /// The project the tool works on (the same as Doc).
        /// </summary>
        public Document CurrentProjectDocument => Doc;

        /// <summary>
        /// The project as a document information (not a linked model).
        /// </summary>
        public DocumentInfo CurrentProjectDocumentInfo => new DocumentInfo { Doc = Doc };

        public View ActiveView => Doc?.ActiveView;

        /// <summary>
        /// The models linked into the project, when the holder was made with its linked documents.
        /// </summary>
        public List<DocumentInfo> LinkedDocumentsInfo { get; set; } = new List<DocumentInfo>();

        /// <summary>
        /// The project first, then the linked models.
        /// </summary>
        public List<DocumentInfo> AllDocuments => new[] { CurrentProjectDocumentInfo }.Concat(LinkedDocumentsInfo).ToList();

        private Transaction _transaction;
        private SubTransaction _subTransaction;

        /// <summary>
        /// Opens the outer transaction on the document (the project when none is given), with the
        /// failures preprocessor when one is given; while one is open, another start does nothing.
        /// </summary>
        public void StartTransaction(string name, IFailuresPreprocessor failuresPreprocessor = null, Document document = null)
        {
            if (IsOpen(_transaction))
            {
                return;
            }
            _transaction = new Transaction(document ?? Doc, name);
            if (failuresPreprocessor != null)
            {
                FailureHandlingOptions options = _transaction.GetFailureHandlingOptions();
                options.SetFailuresPreprocessor(failuresPreprocessor);
                _transaction.SetFailureHandlingOptions(options);
            }
            _transaction.Start();
        }

        /// <summary>
        /// Ends the open transaction, committing it or (by default) rolling it back; with none open
        /// it does nothing, so a close in a finally block after the commit is harmless. With
        /// refreshActiveView the active view is redrawn afterwards.
        /// </summary>
        public void CommitTransaction(bool rollback = true, bool refreshActiveView = false)
        {
            if (IsOpen(_transaction))
            {
                if (rollback)
                {
                    _transaction.RollBack();
                }
                else
                {
                    _transaction.Commit();
                }
            }
            _transaction = null;
            if (refreshActiveView)
            {
                RefreshActiveView();
            }
        }

        public void StartSubTransaction(Document document = null)
        {
            if (_subTransaction != null && _subTransaction.HasStarted() && !_subTransaction.HasEnded())
            {
                return;
            }
            _subTransaction = new SubTransaction(document ?? Doc);
            _subTransaction.Start();
        }

        /// <summary>
        /// Same rule as CommitTransaction, for the sub-transaction.
        /// </summary>
        public void CommitSubTransaction(bool rollback = true, bool refreshActiveView = false)
        {
            if (_subTransaction != null && _subTransaction.HasStarted() && !_subTransaction.HasEnded())
            {
                if (rollback)
                {
                    _subTransaction.RollBack();
                }
                else
                {
                    _subTransaction.Commit();
                }
            }
            _subTransaction = null;
            if (refreshActiveView)
            {
                RefreshActiveView();
            }
        }

        private static bool IsOpen(Transaction transaction)
        {
            return transaction != null && transaction.HasStarted() && !transaction.HasEnded();
        }

        public void RegenerateDocument()
        {
            Doc.Regenerate();
        }

        public void RefreshActiveView()
        {
            ActiveUiDocument?.RefreshActiveView();
        }

        public void RegenerateWithRefreshActiveView()
        {
            Doc.Regenerate();
            RefreshActiveView();
        }

        /// <summary>
        /// True for an element that belongs to another document than the project (a linked model).
        /// </summary>
        public bool IsElementLinked(Element element)
        {
            return element.IsElementLinked(CurrentProjectDocument);
        }
    }
}
