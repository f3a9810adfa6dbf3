namespace EltaTo.Revit.Extentions.Common
{
    /// <summary>
    /// One command a tree node carries: what to do with the node (filter the grid, build its
    /// children, ...) and the value the command works with.
    /// </summary>
    public class TreeViewNodeCommand
    {
        public TreeViewNodeCommand(TreeViewNodeCommandType type, object value)
        {
            Type = type;
            Value = value;
        }

        public TreeViewNodeCommandType Type { get; }

        public object Value { get; }
    }
}
