using Xunit;

namespace Program.Tests._015_RevitExtentionsVB
{
    /// <summary>
    /// Part 015's form tests run one after another and apart from every other test: Windows Forms
    /// under Mono is not safe to drive from several threads at once.
    /// </summary>
    [CollectionDefinition("015 forms", DisableParallelization = true)]
    public class FormsCollection
    {
    }
}
