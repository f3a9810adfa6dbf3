namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Names of the type rules of a group (each after the group name), the group of the horizontal
    /// common type, and the prefix of the custom join rules.
    /// </summary>
    public static class GROUP_CONST
    {
        public const string RULE_MATERIAL = "ruleMaterial";
        public const string RULE_BEAM_TYPE = "ruleBeamType";
        public const string RULE_WIDTH = "ruleWidth";
        public const string RULE_DEPTH = "ruleDepth";
        public const string RULE_DEPTH_BY_CORE = "ruleDepthByCore";
        public const string RULE_ROTATE90 = "ruleRotate90";
        public const string RULE_ROTATE180 = "ruleRotate180";
        public const string RULE_TYPE_PREVIEW = "ruleTypePreview";
        public const string GROUP_HORIZONTAL_COMMON_TYPE = "HorizontalCommonType";
        public const string CUSTOM_JOIN_RULE_PARAMETER = "customJoinRuleParameter";
    }
}
