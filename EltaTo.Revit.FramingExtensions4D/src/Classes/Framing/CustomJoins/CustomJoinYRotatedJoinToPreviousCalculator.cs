using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// The model counterpart of CustomJoinYRotatedJoinToPreviousDrawCalculator: a group of
    /// members turned by 90 degrees that joins a preceding turned group of the same position
    /// continues that group's stack across the depth, so its members are moved from where their
    /// own stack would start to where the previous group's last member ends.
    /// </summary>
    public class CustomJoinYRotatedJoinToPreviousCalculator
    {
        private CustomJoinItemWithType _previousGroup;
        private RotatedYCustomJoinItemTranslations _previousGroupLastItem;
        private XYZ _currentGroupDelta;

        public void OnNewGroupStart(CustomJoinItemWithType group)
        {
            _currentGroupDelta = null;
        }

        /// <summary>
        /// The first member of a joining group fixes the move for the whole group, so the members
        /// keep their places relative to each other.
        /// </summary>
        public void OnYTranslationCalculated(CustomJoinItemWithType group, int indexInGroup, RotatedYCustomJoinItemTranslations translation)
        {
            if (!ShouldJoinToPrevious(group))
            {
                return;
            }

            _currentGroupDelta ??= _previousGroupLastItem.TranslationToEnd - translation.TranslationToStart;
            translation.SetDelta(_currentGroupDelta);
        }

        /// <summary>
        /// The last member of a turned group becomes the one the next group joins; a member that
        /// is not turned breaks the chain.
        /// </summary>
        public void OnNewGroupEnd(CustomJoinItemWithType group, int indexInGroup, RotatedYCustomJoinItemTranslations translation)
        {
            var definition = group.JoinItemDefinition;
            if (!definition.Rotate90)
            {
                _previousGroup = null;
                _previousGroupLastItem = null;
                return;
            }

            if (indexInGroup == definition.Count - 1)
            {
                _previousGroup = group;
                _previousGroupLastItem = translation;
            }
        }

        private bool ShouldJoinToPrevious(CustomJoinItemWithType group)
        {
            var definition = group.JoinItemDefinition;
            return definition.Rotate90
                   && definition.AllignType == JoinItemAllignType.JoinWithPrevious
                   && _previousGroupLastItem != null
                   && _previousGroup != group
                   && _previousGroup.JoinItemDefinition.RotatedPosition == definition.RotatedPosition;
        }
    }
}
