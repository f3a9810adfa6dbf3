/*
 * Code-behind for a user control that exposes one bindable TypeInfo dependency property holding a
 * HostObjAttributesInfoExtended object, and otherwise only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using Tallenex.Revit.Framing4D.UI.ViewModels;

namespace EltaTo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// user control for displaying family type info
    /// </summary>
    public partial class FamilyTypeInfo : UserControl
    {
        /// <summary>
        /// Registered with a null default, so the control has no type info until a binding or a
        /// caller sets TypeInfo.
        /// </summary>
        public static readonly DependencyProperty TypeInfoProperty = DependencyProperty.Register("TypeInfo", typeof(HostObjAttributesInfoExtended), typeof(FamilyTypeInfo), new PropertyMetadata(null));
        public HostObjAttributesInfoExtended TypeInfo
        {
            get { return (HostObjAttributesInfoExtended)GetValue(TypeInfoProperty); }
            set { SetValue(TypeInfoProperty, value); }
        }

        public FamilyTypeInfo()
        {
            InitializeComponent();
        }
    }
}
