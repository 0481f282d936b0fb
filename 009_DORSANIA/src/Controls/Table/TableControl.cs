/*
 * Presents a TableViewModel as a table or a grid, choosing a keyed template from the model's
 * Template string on each render. Before rendering it hands itself to the model as template
 * source, and after rendering it watches the parent element's width to switch ViewMode when auto
 * grid is on. Routed pagination, column selection and refresh commands become model calls. A right
 * click inside a data cell sends a context menu command for that cell's column.
 */
namespace DORSANIA.Controls.Table
{
    using DORSANIA.Attributes;
    using DORSANIA.Commands;
    using DORSANIA.Controls.Dialog;
    using DORSANIA.Controls.Pagination;
    using DORSANIA.Model;
    using DORSANIA.Templates;
    using CS2JS.JavaScript;
    using CS2JS.JavaScript.HTML;

    // The table, grid and empty templates each register a "dialog" container, but the loading and
    // failed templates don't, so column selection can open its dialog only under the first three.
    [ControlTemplate("table-view-mode", @"
        <div class='TableControlPanel TablePaginationContainer'>
            <ContentPresenter Content='{PaginationHeader}' />
        </div>
        <div class='TableDialogContainer' name='dialog' />
        <div class='ErrorInfoContainer'>
            <ContentPresenter Content='{Error}' />
        </div>
        <div isvisible='{IsRecordSetEmpty}'>
            <ContentPresenter Content='{EmptyRecordSetIndication}' />
        </div>
        <div class='TableControlPanel TableContentContainer' isvisible='{IsRowsVisible}'>
            <table class='{ClassName}'>
                <tbody class='TableControlHeader'>
                    <tr>
                        <ItemsControl ElementTag='th' ItemsSource='{ColumnHeaders}' />
                    </tr>
                </tbody>
                <tbody class='TableControlBody'>
                    <ItemsControl ElementTag='tr' ElementClass='TableRowHighlighter' ItemsSource='{Rows}' />
                </tbody>
            </table>
        </div>
    ")]
    [ControlTemplate("grid-view-mode", @"
        <div class='TableControlPanel TablePaginationContainer'>
            <ContentPresenter Content='{PaginationHeader}' />
        </div>
        <div class='TableDialogContainer' name='dialog' />
        <div class='ErrorInfoContainer'>
            <ContentPresenter Content='{Error}' />
        </div>
        <div isvisible='{IsRecordSetEmpty}'>
            <ContentPresenter Content='{EmptyRecordSetIndication}' />
        </div>
        <div class='TableControlPanel TableContentContainer' isvisible='{IsRowsVisible}'>
            <div class='TableGrid'>
                <ItemsControl ElementTag='div' ElementClass='TableGridItem' ItemsSource='{Rows}' />
            </div>
        </div>
    ")]
    [ControlTemplate("recordset-loading", @"
        <div class='TableViewRecordSetLoading'>
            <ContentPresenter Content='{ProgressIndication}' />
        </div>
    ")]
    [ControlTemplate("recordset-failed", @"
        <div class='TableViewRecordSetFailed'>
            <ContentPresenter Content='{Error}' />
        </div>
    ")]
    [ControlTemplate("recordset-empty", @"
        <div class='TableControlPanel TablePaginationContainer'>
            <ContentPresenter Content='{PaginationHeader}' />
        </div>
        <div class='TableDialogContainer' name='dialog' />
        <div>
            <ContentPresenter Content='{EmptyRecordSetIndication}' />
        </div>
    ")]
    [DataTemplate(typeof(RowViewModel), typeof(RowViewControl))]
    [DataTemplate(typeof(PaginationHeaderModel), typeof(PaginationHeaderControl))]
    [DataTemplate(typeof(ColumnSelectionModel), @"<ColumnSelectionControl />")]
    [DataTemplate(typeof(ColumnModel), "checkbox", @"<CheckBoxControl IsChecked='{Value}' />")]
    [DataTemplate(typeof(ColumnModel), "column-position", @"<ColumnPositionControl />")]
    [DataTemplate(typeof(ColumnModel), "resourcetext", @"<HtmlContentControl Content='{Value}' />")]  
    [DataTemplate(typeof(ColumnModel), @"<ContentPresenter Content='{Value}' />")]

    public partial class TableControl: LayoutControl
    {
        #region Constructors

        public TableControl()
        {
            // Nothing to do.
        }

        #endregion

        #region Routed Event Handlers

        // The base step runs first, then the model gets this control as its template source; a
        // DataContext of another type is left alone.
        protected override void RenderBegin()
        {
            base.RenderBegin();
            
            TableViewModel tvm = DataContext as TableViewModel;
            if (tvm != null)
                tvm.SetTemplateSource(this);
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            ResizeObserver observer = Utility.CreateResizeObserver(OnResize);
            observer.observe(Parent);
        }

        // Only the first entry and its first content box size are read. An inline size of 600
        // gives "grid" and 720 gives "table". ViewMode is assigned only when auto grid is on and
        // the mode actually changes.
        private void OnResize(ResizeObserverEntry[] entries, ResizeObserver observer)
        {
             ResizeObserverEntry target = entries[0];
             ResizeObserverSize size = target.contentBoxSize[0];

             string view = (size.inlineSize < 720) ? "grid" : "table";
             TableViewModel tvm = DataContext as TableViewModel;
             if (tvm != null && tvm.EnableAutoGrid && tvm.ViewMode != view)
                 tvm.ViewMode = view;
        }
        #endregion

        #region Command Handlers

        // The model's Template string is used as the template key as it stands; without a
        // TableViewModel the "recordset-empty" template is chosen.
        protected override DORSANIA.Templates.ControlTemplate SelectControlTemplate()
        {
            // *** DEBUG ***
            string name;
            TableViewModel tvm = DataContext as TableViewModel;
            if (tvm != null)
                name = (tvm.Template);
            else
                name = "recordset-empty";
            Trace("M4132-10: selected tempate " + name + ".");
            // *** ENDDEBUG ***
            return GetTemplate(name);
        }

        // Returns true when handled here; with no model, an unknown command, or a failed
        // condition, the command goes to the base class.
        protected override bool ExecuteCommand(object command, object parameter)
        {
            bool done = false;
            // *** DEBUG ***
            Trace("@ExecuteCommand [" + command + "] ...");
            // *** ENDDEBUG ***
            TableViewModel model = DataContext as TableViewModel;
            if (model != null)
            {
                // Counts as handled only when ClearSorting returns true.
                if (command is PaginationSortingClearCommand)
                    done = model.ClearSorting();
                else if (command is PaginationColumnSelectCommand)
                {
                    // With no registered dialog container the command stays unhandled. The
                    // presenter shows a ColumnSelectionModel built from the table model, which
                    // this control's data templates render as a ColumnSelectionControl.
                    HTMLElement dialog = (HTMLElement) TryGetElement("dialog");
                    if (dialog != null)
                    {
                        DialogPresenter presenter = new DialogPresenter();
                        presenter.DataContext = new ColumnSelectionModel(model);
                        presenter.Parent = dialog;
                        done = true;
                    }
                }
                else if (command is PaginationNavigateCommand)
                {
                    // The pagination button passes its DataContext as the parameter; anything that
                    // isn't a PaginationItem goes to the base class.
                    PaginationItem item = parameter as PaginationItem;
                    if (item != null)
                    {
                        model.SetPaginationItem(item);
                        done = true;
                    }
                }
                else if (command is TableControlRefreshCommand)
                {
                    model.Invalidate();
                    done = true;
                }
            }

            if (!done)
                done = base.ExecuteCommand(command, parameter);
            return done;
        }
        #endregion

        #region Event Handlers

        // Only right clicks are considered. The walk climbs from the clicked element to the
        // nearest TD and gives up at a TABLE boundary, so a click that reaches no cell does
        // nothing.
        protected void OnDataClick(MouseEvent e)
        {
            object sender = null;
            bool ctxmenu = false;

            TableViewModel model = DataContext as TableViewModel;
            if (model != null && e.button == MouseButton.Right)
            {
                Element el = (Element) e.target;
                while (el != null)
                {
                    if (el.tagName == "TD")
                    {
                        // The cell element maps to either a CellModel, whose Column is used, or
                        // directly to a ColumnModel; any other association sends no command.
                        sender = ControlManager.GetAssociatedCell(el);
                        CellModel cell = sender as CellModel;
                        if (cell != null)
                            sender = cell.Column;
                        ColumnModel column = sender as ColumnModel;
                        if (column != null)
                        {
                            // The command is routed from the cell element, with page coordinates
                            // for placing the menu and the column as parameter.
                            CommandManager.SendRoutedCommand(el, new ContextMenuOpenCommand
                            {
                                PageX = e.pageX, PageY = e.pageY
                            }, column);
                            ctxmenu = true;
                        }
                        // The first TD found ends the search, even when it yields no column.
                        break;
                    }
                    else if (el.tagName == "TABLE")
                        break;
                    else
                        el = el.parentElement;
                }
            }

            // The browser's own menu and further propagation are suppressed only when a context
            // menu command was sent.
            if (ctxmenu)
            {
                e.stopPropagation();
                e.preventDefault();
            }
        }
       
        #endregion

    }

}
