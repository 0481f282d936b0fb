/*
 * Hosts a CodeMirror XML editor for an XmlEditorModel, with templates for a working state, a
 * legacy display of Content and a ready state holding the editor's host element. The editor is
 * requested both from RenderComplete and from the model's StateChanged event. The guard in
 * InitializeCodeMirror lets only a call that finds a ready model, no existing editor and a
 * rendered host element create one.
 */
using System;
using QUASADEX.UI.Controls;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Models;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Libraries;
using DORSANIA.Templates;
using Applications.Chat.Models;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Controls
{
    [ControlTemplate("working", @"
        <div>
            {DORSANIA.R.Table.Loading.Indication}
        </div>
    ")]
    [ControlTemplate("legacy", @"
        <xmp>
            <ContentPresenter Content='{Content}' />
        </xmp>
    ")]
    [ControlTemplate("ready", @"
        <div name='cm' />
    ")]
    partial class XmlEditorControl : InteractiveControl
    {
        #region Members

        /// <summary>
        /// Null until an editor is created, and reset to null when the model leaves the ready
        /// state, so a later ready state creates a fresh editor.
        /// </summary>
        private DORSANIA.Libraries.ICodeMirrorEditor _editor;

        #endregion

        #region Generated
        public XmlEditorControl() { }
        #endregion
    
        protected override void RenderComplete()
        {
            base.RenderComplete();
            // Covers a model that became ready before the host element was rendered, which the
            // state change handler could not act on at that time.
            InitializeCodeMirror();
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            switch (name)
            {
                case "DataContext":
                    var model = DataContext as XmlEditorModel;
                    if (model != null)
                    {
                        model.StateChanged += OnModelStateChanged;
                    }
                    break;
            }
        }

        void OnModelStateChanged(object sender, EventArgs e)
        {
            var model = DataContext as XmlEditorModel;

            if (model != null)
            {
                if (model.IsReady)
                {
                    InitializeCodeMirror();
                }
                else
                {
                    _editor = null;
                }
            }
        }

        private void InitializeCodeMirror()
        {
            // Looks up the element named cm from the ready template; the result is null when that
            // element has not been rendered.
            var control = (HTMLTextAreaElement)TryGetElement("cm");
            var model = DataContext as XmlEditorModel;

            if (model != null && model.IsReady && (_editor == null) && (control != null))

            {
                // EXISTING: Apply existing content.
                var XmlElement = model.Content;

                // INITIALIZE: CodeMirror - Editor.
                var options = new CodeMirrorOptions()
                {
                    value = XmlElement,
                    lineNumbers = true,  
                    matchBrackets = true,
                    autoCloseBrackets = true,  
                    autoCloseTags = true,  
                    mode = "xml"
                };

                // Stored so that repeated calls skip creation while this editor exists.
                _editor = CodeMirrorFactory.Create(control, options);
            }
        }
    }
}
