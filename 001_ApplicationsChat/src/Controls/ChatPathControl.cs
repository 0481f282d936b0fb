using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;

namespace Applications.Chat.Controls
{
    /// <summary>
    /// Breadcrumb bar; each entry in Segments is rendered by ChatPathSegmentControl through the
    /// data template below.
    /// </summary>
    [ControlTemplate(ControlTags.HTML, @"
        <div class='.'>
            <ItemsControl ItemsSource='{Segments}' />
        </div>
    ")]
    [DataTemplate(typeof(Data.ChatPathSegment), typeof(ChatPathSegmentControl))]
    internal partial class ChatPathControl : DORSANIA.LayoutControl
    {
    }
}
