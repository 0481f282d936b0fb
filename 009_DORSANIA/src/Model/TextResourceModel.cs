namespace DORSANIA.Model
{
    /// <summary>
    /// Extensible model to describe a text source.
    /// </summary>
    public class TextResourceModel
    {
        public string Content { get; private set; }

        /// <summary>
        /// When <c>true</c>, the source shall never be updated from the resource dictionary.
        /// </summary>
        public bool DisableResources { get; set; }

        public TextResourceModel(string content)
        {
            // The content holds a resource tag in braces and is kept as given.
            this.Content = content;
        }
    }
}
