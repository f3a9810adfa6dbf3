/*
 * Reads the cut length of a structural framing member through Revit's built-in
 * STRUCTURAL_FRAME_CUT_LENGTH parameter and formats it between Prefix and Suffix as one
 * marking-name piece. Unlike the other items, DisplayName is assigned by the constructors.
 * ActualDisplayName ignores that stored name and returns Revit's own label for the parameter.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Autodesk.Revit.DB;

using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	[Serializable]
	public class CutLengthNI : INamingItem, INotifyPropertyChanged
	{
		private string _guid = "4FBB0B04-9C98-4DB7-A6B3-A1AE721572EE";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		/// <summary>
		/// There is no initializer here. Both constructors assign it, so it holds whatever string
		/// the chosen constructor passes in.
		/// </summary>
		private string _displayName;
		private string _prefix = "";
		private string _suffix = "";


		[XmlIgnore]
		public bool IsSelected
		{
			get { return _isSelected; }
			set { _isSelected = value; }
		}
		[XmlIgnore]
		public bool IsSelectedSelected
		{
			get { return _isSelectedInSelected; }
			set { _isSelectedInSelected = value; }
		}
		[XmlAttribute]
		public string GUID
		{
			get
			{
				return _guid;
			}
			set
			{
				_guid = value;
			}
		}
		[XmlAttribute]
		public string DisplayName
		{
			get
			{
				return _displayName;
			}
			set
			{
				_displayName = value;
			}
		}
		[XmlIgnore]
		public string ActualDisplayName
		{
			get
			{
				// LabelUtils.GetLabelFor returns the name Revit shows for this built-in parameter,
				// so the text follows Revit's interface language instead of the saved DisplayName.
				return LabelUtils.GetLabelFor( BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH );
			}
		}
		public string Prefix
		{
			get
			{
				return _prefix;
			}

			set
			{
				_prefix = value;
			}
		}

		public string Suffix
		{
			get
			{
				return _suffix;
			}

			set
			{
				_suffix = value;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged( string name )
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if ( handler != null )
			{
				handler( this, new PropertyChangedEventArgs( name ) );
			}
		}

		public CutLengthNI( string displayName )
		{
			DisplayName = displayName;
		}

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor. This one also supplies the
		/// default name, which a deserialized DisplayName attribute then replaces.
		/// </summary>
		public CutLengthNI()
		{

			DisplayName = "Cut Length";
		}

		public string GetValue( Element element )
		{
			var cutLength = ParameterUtilsAc.GetParameterValueString( element, BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH );

			// The parameter is read by its built-in id rather than by name, so a renamed or
			// localized label does not affect the lookup.
			return string.Format( "{0}{1}{2}", Prefix, cutLength, Suffix );
		}

		public bool IsValueEmpty( Element element )
		{
			// Tests the raw parameter string, so Prefix and Suffix play no part in whether the
			// item counts as empty.
			return string.IsNullOrWhiteSpace( ParameterUtilsAc.GetParameterValueString( element, BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH ) );
		}
	}
}
