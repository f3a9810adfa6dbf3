/*
 * Produces a sort mark for an element from named parameters, falling back from "FM
 * HostMemberSortMark" to "FM HostSortMark". The result is framed by Prefix and Suffix.
 * IsValueEmpty reuses GetValue, so the same fallback decides emptiness, and the prefix is stripped
 * before the test.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	[Serializable]
	public class FmHostSortMarkNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Default identifier for this item; a GUID attribute read from XML replaces it.
		/// </summary>
		private string _guid = "4A154B97-59F7-4281-9029-BF4196E2A31B";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName = "FM HostMemberSortMark";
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
			var sortMark = ParameterUtilsAc.GetParameterValueString( element, "FM HostMemberSortMark" );

			if ( string.IsNullOrWhiteSpace( sortMark ) )
			{
				// The fallback is read only when "FM HostMemberSortMark" is null or whitespace.
				// Its value is taken as is, even if it is blank too.
				var sortSingleMark = ParameterUtilsAc.GetParameterValueString( element, "FM HostSortMark" );

				sortMark = sortSingleMark;
			}
			// Example: HostMemberSortMark "" and HostSortMark "S12" with Prefix "H" give "HS12".
			// If both are blank, the result is just "H".
			return string.Format( "{0}{1}{2}", Prefix, sortMark, Suffix );
		}

		public bool IsValueEmpty( Element element )
		{
			var value = GetValue( element );
			// A non-blank Prefix is removed everywhere it occurs, so a prefix-only result tests as
			// empty. A non-blank Suffix still counts as content.
			if ( !string.IsNullOrWhiteSpace( Prefix ) && !string.IsNullOrWhiteSpace( value ) )
			{
				value = value.Replace( Prefix, "" );
			}
			return string.IsNullOrWhiteSpace( value );
		}

	}


}
