/*
 * Saved linked-file choice: an active-file flag plus the chosen link names or paths.
 */
namespace EltaTo.Revit.SmartTags.Commands.LinkedFiles
{
    using System.Collections.Generic;
    public class SelectedDocumentLinkedFiles
    {
        public bool ActiveDocumentSelected { get; set; }

        public List<string> SelectedLinkedFiles { get; set; }
    }
}
