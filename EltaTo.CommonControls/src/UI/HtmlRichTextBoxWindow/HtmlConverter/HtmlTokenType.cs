namespace EltaTo.CommonControls.UI.HtmlRichTextBoxWindow.HtmlConverter
{
    /// <summary>
    /// Types of Html lexical token.
    /// </summary>
    internal enum HtmlTokenType
    {
        /// <summary>
		/// Opening tag starts, i.e. just after of '&lt;'.
		/// </summary>
		OpeningTagStart,

        /// <summary>
        /// Closing tag just starts, i.e. just afger '&lt;/'.
        /// </summary>
        ClosingTagStart,

        /// <summary>
        /// End of a tag, i.e. '&gt;'.
        /// </summary>
        TagEnd,

        /// <summary>
        /// Empty tag mark, i.e. '/' just before closing '&gt;'.
        /// </summary>
        EmptyTagEnd,

        /// <summary>
        /// Equal sign, i.e. '='. Used for attribute value assigment.
        /// </summary>
        EqualSign,

        /// <summary>
        /// Any name - tag name or attribute name.
        /// </summary>
        Name,

        /// <summary>
        /// Unqoted string. Used for unqouted attribute values.
        /// </summary>
        Atom,

        /// <summary>
        /// Any text or string literal (optionally qouted) depending on context.
        /// </summary>
        Text,

        /// <summary>
		/// Comment, i.e. all between '&lt;!--' and '--&gt;'.
		/// </summary>
		Comment,


        /// <summary>
		/// End of file or string
		/// </summary>
		EOF,
    }

}
