/*
 * Holds the general, compound-structure and area-report results plus a summary, and can cut both
 * validation lists down to failures.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using JetBrains.Annotations;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost;

/// <summary>
///     Validation results analysis result
/// </summary>
[PublicAPI]
public class ValidationResultsModel
{
	public List<ValidationResult> ValidationResults = [];

	public List<CompoundStructureLayerValidationResult> CompoundStructureValidationResults = [];

	public List<AreaReport.AreaReportLine> AreaReportItems = [];

	public View.ValidationSummaryInfo Summary = new View.ValidationSummaryInfo();

	public void LeaveOnlyInvalidResults()
	{
		ValidationResults = ValidationResults.Where(r => !r.IsValid).ToList();
		// Failed compound-structure results are also de-duplicated, so each Element Id appears
		// only once.
		CompoundStructureValidationResults = CompoundStructureValidationResults.Where(r => !r.IsValid).DistinctByExt(x => x.Element.Id).ToList();
	}
}
