/*
 * Returns the element's "Framing Member" parameter, read by name through ParameterUtilsAc, as one
 * marking-name piece between Prefix and Suffix. XmlSerializer keeps GUID, DisplayName, Prefix and
 * Suffix. The selection flags and ActualDisplayName are left out.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	[Serializable]
	public class FramingMemberNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Fixed default identifier; overwritten by a GUID attribute read from XML.
		/// </summary>
		private string _guid = "8222C024-987A-414B-BEF9-F43AEB16BAD6";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName = "Framing Member";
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
			// Although named frMemberType, this variable holds the "Framing Member" parameter, not
			// "Framing Member Type".
			var frMemberType = ParameterUtilsAc.GetParameterValueString( element, "Framing Member" );

			// A null value formats as empty, so the output falls back to Prefix+Suffix.
			return string.Format( "{0}{1}{2}", Prefix, frMemberType, Suffix );
		}


		public bool IsValueEmpty( Element element )
		{
			// Checks the raw "Framing Member" value, independent of Prefix and Suffix.
			return string.IsNullOrWhiteSpace( ParameterUtilsAc.GetParameterValueString( element, "Framing Member" ) );
		}
	}



}
