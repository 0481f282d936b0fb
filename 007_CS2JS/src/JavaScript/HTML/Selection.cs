namespace CS2JS.JavaScript.HTML
{
    /// <summary>
    /// Current user selection: its anchor and focus, and the ranges that can be cleared, added or
    /// read by index.
    /// </summary>
    public interface Selection : JavaScriptObject
    {
        Node anchorNode { get; }
        int anchorOffset { get; }
        Node focusNode { get; }
        int rangeCount { get; }

        void removeAllRanges();
        void addRange(Range range);
        Range getRangeAt(int index);
        void collapseToEnd();
    }
}
