/*
 * One finding of a validation check, bindable for the results UI and exportable with CsvHelper,
 * where the Ignore attribute leaves out Element, IsSelectedInUI and IsValid. Setting Element fills
 * the text columns from the Revit element.
 */
using System.ComponentModel ;
using System.Runtime.CompilerServices ;
using EltaTo.ElementUtils ;
using EltaTo.Wpf.Extensions.Base ;
using CsvHelper.Configuration.Attributes ;
using Autodesk.Revit.DB ;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
  public class ValidationResult : BindableBase, IValidationResultBase
  {
    private bool    _isSelectedInUi ;
    private Element _element ;

    [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
    [ Ignore ]
    public virtual Element Element
    {
      get { return _element ; }
      // A null element leaves Category and ElementId as they were, so the result from GetValid has
      // neither.
      set
      {
        _element = value ;
        if ( _element != null )
        {
          ElementName = _element.GetMark() ;
          Category    = CategoryUtils.GetLabelForBuiltinCategory( _element.Document , CategoryUtils.GetBuiltInCategory( _element?.Category ) ) ;
          ElementId   = _element.Id.ToString() ;
        }
      }
    }

    public string Message { get ; set ; }

    public string Category { get ; set ; }

    /// <summary>
    /// The setter ignores its value; the getter recomputes from Element each time, using the mark
    /// when it is not blank and otherwise the element id.
    /// </summary>
    public virtual string ElementName
    {
      get
      {
        var mark = Element.GetMark() ;
        if ( ! string.IsNullOrWhiteSpace( mark ) )
        {
          return mark ;
        }

        return Element?.Id.ToString() ;
      }
      set { }
    }

    public string ElementId { get ; set ; }

    [ Ignore ]
    public bool IsSelectedInUI
    {
      get { return _isSelectedInUi ; }
      // SetProperty from BindableBase raises a change notification when the value changes.
      set { SetProperty( ref _isSelectedInUi , value ) ; }
    }

    public static ValidationResult GetValid()
    {
      return new ValidationResult
             {
               IsValid = true
             } ;
    }

    [ Ignore ]
    public bool IsValid { get ; set ; } = true ;
  }
}
