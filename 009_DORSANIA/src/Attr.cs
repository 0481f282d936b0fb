namespace DORSANIA
{
    /// <summary>
    /// Attribute names the decorators read and write.
    /// </summary>
    public static class Attr
    {
        public const string Href = "href", OriginalHref = "original-href", ID = "id", Class = "class", AppStyle = "app-style",
            Width = "width", Height = "height", NoSectionHeader = "no-section-header";
    }
}
