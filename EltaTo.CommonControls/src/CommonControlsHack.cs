/*
 * Declares an empty public class with no members or behavior.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace EltaTo.CommonControls
{
    public class CommonControlsHack
    {
        
    }
}
