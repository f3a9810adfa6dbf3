/*
 * Base class that raises PropertyChanged for its subclasses. CallerMemberName fills in the calling
 * member's name when the argument is omitted.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI
{
    public class ObservableObject:INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
