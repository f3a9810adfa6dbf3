/*
 * Returns the element's "Framing Member Type" parameter, found by name through ParameterUtilsAc,
 * as one marking-name piece between Prefix and Suffix. Selection flags and ActualDisplayName are
 * kept out of XML. Only GUID, DisplayName, Prefix and Suffix are saved.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Autodesk.Revit.DB;

using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	[Serializable]
	public class FmFramingMemberTypeNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Per-class default identifier, overwritten by a deserialized GUID attribute.
		/// </summary>
		private string _guid = "99419E8E-C488-496B-AC8D-431E5A7141CB";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName = "Framing Member Type";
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
				return _displayName;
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

		public string GetValue( Element element )
		{
			// The lookup uses the parameter's name string, so an element without a parameter of
			// exactly this name yields whatever ParameterUtilsAc returns for a miss.
			var frMemberType = ParameterUtilsAc.GetParameterValueString( element, "Framing Member Type" );

			// A null value formats as empty, so Prefix "T" and Suffix "" with no value give "T".
			return string.Format( "{0}{1}{2}", Prefix, frMemberType, Suffix );
		}


		public bool IsValueEmpty( Element element )
		{
			// Looks the parameter up again instead of reusing GetValue, so Prefix and Suffix never
			// count as content.
			return string.IsNullOrWhiteSpace( ParameterUtilsAc.GetParameterValueString( element, "Framing Member Type" ) );
		}
	}


}
