/*
 * Gives the main window one static Prism event aggregator that every part of the program reaches
 * through the class.
 */
using System.ComponentModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Window = System.Windows.Window;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class MainWindow : Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow
    {
        /// <summary>
        /// It is static and readonly, so all windows share one aggregator; the nogging block tabs
        /// hand it to their join view models.
        /// </summary>
        public static readonly Prism.Events.EventAggregator EventAggregator = new Prism.Events.EventAggregator();
    }
}
