// Stand-in for the maker's platform library Ac.WpfControls: IntegerUpDown, a box for a whole number.
using System.Windows.Controls;

namespace Ac.WpfControls
{
    public class IntegerUpDown : Control
    {
    }
}
