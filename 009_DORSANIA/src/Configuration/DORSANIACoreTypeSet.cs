/*
 * Enumerates a fixed list of Type objects for the framework's core pieces: resource and style
 * helpers, attribute types, controls, decorators, element selectors, some command and notification
 * types, table and tab view models, and a few CS2JS types. GetTypes is an iterator over literal
 * typeof entries. The class computes nothing and keeps no state, so every enumeration yields the
 * same sequence in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using CS2JS;
using CS2JS.DotNet;
using JSC = CS2JS.JavaScript.RTE;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using CS2JS.Attributes;

using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Controls.Dialog;
using DORSANIA.Controls.Pagination;
using DORSANIA.Controls.Table;
using DORSANIA.Decorators;
using DORSANIA.Extensions;
using DORSANIA.Interfaces;
using DORSANIA.Model;
using DORSANIA.Selectors;
using DORSANIA.Styles;
using DORSANIA.Templates;

namespace DORSANIA.Configuration
{
    [GeneratorIgnore]
    internal class DORSANIACoreTypeSet
    {
        /// <summary>
        /// This is a lazy iterator: the body runs only as the caller enumerates, and each new
        /// enumeration starts again at the first entry. The order is exactly the written order and
        /// nothing removes duplicates, so a type listed twice is yielded twice. A caller that stops
        /// early never reaches the later entries.
        /// </summary>
        public IEnumerable<Type> GetTypes()
        {
            // Some entries are fully qualified and others rely on the usings above. Both forms
            // resolve to the same Type, so the style of name has no effect on the sequence.
            yield return typeof(DORSANIA.Extensions.IResourceDictionaryExtensions);
            yield return typeof(IResourceDictionaryContainer);
            yield return typeof(DORSANIA.Interfaces.ICanBeSelected);
            // Types from the CS2JS library appear alongside DORSANIA's own: EnumerationFactory
            // here, and RTE and JsonCommandSerializer further down.
            yield return typeof(CS2JS.DotNet.EnumerationFactory);
            yield return typeof(CombinedStyle);
            yield return typeof(DORSANIA.Attributes.ControlTemplateAttribute);
            yield return typeof(DORSANIA.Attributes.DataTemplateAttribute);
            yield return typeof(DORSANIA.Attributes.CssStyleAttribute);
            yield return typeof(IResourceDictionary);
            yield return typeof(ResourceDictionary);
            yield return typeof(DORSANIA.Templates.ControlTemplate);
            yield return typeof(BindingFactory);
            yield return typeof(StyleFactory);
            yield return typeof(ElementaryStyle);
            yield return typeof(CssStyle);
            yield return typeof(FocusManager);
            // JSC is the using alias for CS2JS.JavaScript.RTE, so this entry yields the RTE type
            // itself, not a separate class.
            yield return typeof(JSC);
            yield return typeof(DORSANIA.Controls.ContentPresenter);
            yield return typeof(DORSANIA.Controls.ItemsControl);
            yield return typeof(TextBox);
            yield return typeof(TextInputControl);
            yield return typeof(PasswordInputControl);
            yield return typeof(HiddenInputControl);
            yield return typeof(PasswordBox);
            yield return typeof(Button);
            yield return typeof(RotatingDotsControl);
            yield return typeof(ContextMenu);
            yield return typeof(MenuItem);
            yield return typeof(MenuSeparator);
            yield return typeof(HtmlContentControl);
            yield return typeof(SelectControl);
            yield return typeof(HtmlEditControl);
            yield return typeof(HtmlFrameControl);
            yield return typeof(HtmlImageControl);
            yield return typeof(DateInputControl);
            yield return typeof(CheckBoxControl);
            yield return typeof(ClipboardCopyControl);
            yield return typeof(ColumnHeaderControl);
            yield return typeof(TimePresenterControl);
            yield return typeof(ActionLinkControl);
            yield return typeof(DateTimeControl);
            yield return typeof(TabHeaderControl);
            yield return typeof(PopupControl);
            yield return typeof(ControlFactoryDecorator);
            yield return typeof(ResourceDecorator);
            yield return typeof(SectionHeaderDecorator);
            yield return typeof(ExpanderDecorator);
            yield return typeof(StyleApplicationDecorator);
            yield return typeof(LinkDecorator);
            yield return typeof(Application);
            yield return typeof(ResizeManager);
            yield return typeof(Fader);
            yield return typeof(ElementSelector);
            yield return typeof(AnyElementSelector);
            yield return typeof(ClassElementSelector);
            yield return typeof(ClassAlternativeElementSelector);
            yield return typeof(TagElementSelector);
            yield return typeof(PathElementSelector);
            // The command and notification entries are only a subset of the Commands namespace.
            // For example, the dialog commands, navigation commands and FileUploadTrigger are not
            // in this sequence.
            yield return typeof(ContextMenuOpenCommand);
            yield return typeof(ContextMenuCloseCommand);
            yield return typeof(ContextMenuCollapseCommand);
            yield return typeof(ContextMenuPopulateAfterNotification);
            yield return typeof(SelectAllCommand);
            yield return typeof(SelectUnselectCommand);
            yield return typeof(BrowserNavigateCommand);
            yield return typeof(TableControlCellCommand);
            yield return typeof(SelectionUICommand);
            yield return typeof(DataContextManager);
            yield return typeof(DataContextQueryUICommand);
            // Interface types appear here and elsewhere, such as IResourceDictionary and
            // ISupportKeyboardShortcuts, so not every yielded Type is a concrete class.
            yield return typeof(IDropTarget);
            yield return typeof(NodeSelector);
            yield return typeof(HtmlParser);
            yield return typeof(TextBoxFocusNotification);
            yield return typeof(TextBoxFocusSetNotification);
            yield return typeof(TextBoxFocusBlurNotification);
            yield return typeof(DecoratorBindingSelector);
            yield return typeof(DORSANIA.Controls.Pagination.PaginationHeaderButtonControl);
            yield return typeof(PaginationHeaderControl);
            yield return typeof(ColumnPositionControl);
            yield return typeof(TableViewModel);
            yield return typeof(HeaderedTableViewModel);
            yield return typeof(DORSANIA.Controls.Table.TableControl);
            yield return typeof(RecordPresenter);
            yield return typeof(DialogFrame);
            yield return typeof(TabHeaderModel);
            yield return typeof(TabItemModel);
            yield return typeof(DORSANIA.Extensions.ElementExtensions);
            yield return typeof(CS2JS.DotNet.JsonCommandSerializer);
            yield return typeof(SettingsManager);
            yield return typeof(ISupportKeyboardShortcuts);
            yield return typeof(GlobalMouseEventNotification);
            yield return typeof(TemplateSourceAttribute);
            // This ends the sequence explicitly, so any entry placed after this line would never
            // be yielded.
            yield break;
        }
    } // class DORSANIACoreTypeSet
} // namespace DORSANIA.Configuration
