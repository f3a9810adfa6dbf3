/*
 * Copies a type that exists in another model into the current model by loading its whole family
 * there. The type is found through the other model's cache from TemplateDocumentCaches. The
 * caller's transaction on the current model is committed, the family is loaded, and the
 * transaction is started again with the failure options the commit returned. The loaded family is
 * then added to SmartDetailsCacheController, its symbols are activated, and the type is looked up
 * again in the current model; any failure gives null.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

using EltaTo.ElementExtentions;

using EltaTo.Revit.Extentions.Utilities;

using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;

public class TypesFromOtherDocumentProvider
{
    private readonly Document _otherDocument;
    /// <summary>
    /// Caller's transaction on the current model. After any copy attempt that reached the family
    /// load, it has been started again.
    /// </summary>
    private readonly Transaction _currentDocumentTransaction;

    public TypesFromOtherDocumentProvider(Document otherDocument, Transaction currentDocumentTransaction)
    {
        _currentDocumentTransaction = currentDocumentTransaction;
        _otherDocument = otherDocument;
    }

    /// <summary>
    /// Provides the requested type or null if does not belong to other document.
    /// </summary>
    public Element? CopyTypeFamilyToCurrentDocument(Document currentDocument,
                                                    string typeUid,
                                                    string familyName,
                                                    string typeName,
                                                    IEnumerable<BuiltInCategory> validCategories)
    {
        try
        {
            var elementTypeInOtherDocument = TemplateDocumentCaches.Get(_otherDocument)
                                                                   .CheckElementInDocument(_otherDocument, typeUid, familyName, typeName);
            // Null means the other model has no matching type: no progress is shown and null is
            // returned.
            if (elementTypeInOtherDocument != null)
            {
                ProgressUtilities.ShowProgress(Localization.GetString("globalCaptionLoadingFamiliesForAllConfigurations"), true, false);
                try
                {
                    var otherFamily = GetFamily(elementTypeInOtherDocument);
                    var failureHandlingOptions = TransactionUtilities.Commit(_currentDocumentTransaction);
                    Family? familyInCurrentDoc;
                    try
                    {
                        familyInCurrentDoc = otherFamily.LoadFamilyToOtherDocument(currentDocument);
                    }
                    finally
                    {
                        // The transaction is restarted even if the load throws.
                        _currentDocumentTransaction.Start(failureHandlingOptions); 
                    }
                    
                    if (familyInCurrentDoc != null)
                    {
                        SmartDetailsCacheController.AddToCache(familyInCurrentDoc);
                        ActivateTypes(familyInCurrentDoc);

                        return SmartDetailsCacheController.CheckElementInDocument(currentDocument, typeUid, familyName, typeName, validCategories, 
                                                                                  true);
                    }
                }
                catch
                {
                }
                finally
                {

                    // Runs on every exit from the inner block, including the return of the found
                    // type and a swallowed failure.
                    ProgressUtilities.Hide(true);
                }
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Revit requires a symbol to be active before instances of it can be placed. The first failure
    /// stops activation of the remaining symbols without any report.
    /// </summary>
    private void ActivateTypes(Family familyInCurrentDoc)
    {
        try
        {
            foreach (var symbolId in familyInCurrentDoc.GetFamilySymbolIds())
            {
                var symbol = familyInCurrentDoc.Document.GetElement(symbolId) as FamilySymbol;
                symbol?.Activate();
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Returns the family of a type, or of an instance's type; any other element gives null.
    /// </summary>
    private Family GetFamily(Element element)
    {
        if (element is FamilySymbol symbol)
            return symbol.Family;

        if (element is FamilyInstance instance)
        {
            return instance.Symbol.Family;
        }

        return null;
    }
}
