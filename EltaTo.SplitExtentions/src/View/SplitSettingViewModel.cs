/*
 * Holds the SplitSettings a view binds to, replacing a null assignment with a new parameterless
 * SplitSettings and announcing every replacement through PropertyChanged via a local handler copy.
 */
using System.ComponentModel;

namespace EltaTo.SplitExtentions.View
{
	public class SplitSettingViewModel : INotifyPropertyChanged
	{
		private SplitSettings _splitS;
		public SplitSettings SplitS
		{
			get
			{
				return _splitS;
			}
			set
			{
				_splitS = value ?? new SplitSettings();
				OnPropertyChanged("SplitS");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
	}
}
