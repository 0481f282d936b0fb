using System;
using Applications.Chat.Models.Abstract;
using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using DORSANIA.Libraries;

namespace Applications.Chat.Controls
{
    /// <summary>
    /// Control that displays a QRCodeModel
    /// </summary>
    [ControlTemplate(@"
        <div name='container' class='QRCode'>
        </div>
    ")]
    partial class QRCodeControl : LayoutControl
    {
        [NotifyProperty]
        public partial int     Size       { get; set; }

        public QRCodeControl()
        {
            // Set default size
            Size = 256;
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();

            // Get the model and container
            HTMLElement container;
            // Nothing is drawn when the data context is not a QRCodeModel or the container element
            // cannot be found.
            var model = DataContext as QRCodeModel;

            // Check validity
            if (model != null && 
                (container = (HTMLElement)(Object)TryGetElement("container")) != null) // B4330: Explicit cast
            {
                // Create a QRCode with the specified settings
                QRCodeFactory.Create(container, new QRCodeParameters() { text = model.Text, width = Size, height = Size });
            }
        }
    }
}
