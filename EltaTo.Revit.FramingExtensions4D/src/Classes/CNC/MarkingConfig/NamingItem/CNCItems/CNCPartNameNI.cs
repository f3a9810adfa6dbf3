/*
 * Turns a Revit element into one text piece of a CNC marking name: the part name read through
 * CNCElementCollection, wrapped in a user-set Prefix and Suffix. GUID, DisplayName, Prefix and
 * Suffix go through XmlSerializer. The two selection flags and ActualDisplayName are marked
 * XmlIgnore, so a loaded item starts with them at their defaults.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions.StorageClasses.CNC;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	[Serializable]
	public class CNCPartNameNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Fixed default for this class; a GUID attribute read from XML replaces it.
		/// </summary>
		private string _guid = "C245550D-8267-48A0-8138-A984B114302F";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName = "CNC Part Name";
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
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot cause a NullReferenceException.
			PropertyChangedEventHandler handler = PropertyChanged;
			if ( handler != null )
			{
				handler( this, new PropertyChangedEventArgs( name ) );
			}
		}

		public string GetValue( Element element )
		{
			var partName = CNCElementCollection.GetCNCPartNameOrId( element );

			// string.Format writes a null argument as an empty string, so with no part name and
			// Prefix "P-", Suffix "" the result is just "P-".
			return string.Format( "{0}{1}{2}", Prefix, partName, Suffix );
		}


		public bool IsValueEmpty( Element element )
		{
			// Emptiness is judged on the raw GetCNCPartName value, not on the GetCNCPartNameOrId
			// text that GetValue formats, so Prefix and Suffix never make this item count as
			// filled.
			return string.IsNullOrWhiteSpace( CNCElementCollection.GetCNCPartName( element ) );
		}
	}

}
