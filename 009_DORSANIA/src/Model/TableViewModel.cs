/*
 * Holds the rows, columns, sorting and pagination state behind a table view and runs it as a small
 * state machine. A loader calls BeginUpdate, AddRow and EndUpdate; reaching ready raises
 * ResultReady, refreshes the column headers and switches the Template key the view renders.
 * Changing the sort order, the page or the column selection calls Invalidate, which moves a ready
 * or failed model to requery and raises RequeryRequested so a listener can reload. Column
 * templates are resolved lazily through the resources of TemplateSource.Parent, and Template
 * changes reach the view by invalidating TemplateSource.
 */
namespace DORSANIA.Model
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using CS2JS.Attributes;
    using CS2JS.JavaScript;
    using CS2JS.DotNet;
    using Controls;
    using Pagination = Controls.Pagination;

    public partial class TableViewModel : ObservableObject, IColumnHeaderContainer
    {
        /// <summary>
        /// The model starts in the initial state and shows the loading template. _viewmode is
        /// seeded with the same value that is assigned to ViewMode, so if that assignment reaches
        /// OnViewModeChanged it finds no change and does not recompute the template.
        /// </summary>
        public TableViewModel()
        {
            this.Columns = new Dictionary<string, ColumnModel>();
            this.Rows = new ObservableCollection<object>();

            this.EmptyRecordSetIndication = new TextResourceModel("{DORSANIA.R.Table.EmptyRecordSet.Indication}");
            this.ProgressIndication = new TextResourceModel("{DORSANIA.R.Table.Loading.Indication}");
            this.IsPaginationEnabled = true;
            // The header is created on the first read of PaginationHeader, using
            // IsPaginationEnabled as it stands at that moment. If the flag was false then, the
            // header stays null for the model's lifetime, and later changes to the flag have no
            // effect.
            this._paginationheader = new Lazy<PaginationHeaderModel>(this.ValidatePaginationHeader);
            this._columnnames = new List<string>();
            this._state = State.initial;
            this._viewmode = "table";
            this.ViewMode = this._viewmode;
            this.Template = "recordset-loading";
        }

        /// <summary>
        /// Transitions in the shown code: initial, ready and requery go to updating through
        /// BeginUpdate; updating goes to ready through EndUpdate; ready and failed go to requery
        /// through Invalidate; initial, updating and ready go to failed through SetError.
        /// </summary>
        enum State
        {
            initial,
            updating,
            ready,
            failed,
            requery,
            waitcommit
        }

        State _state;
        /// <summary>
        /// Column names in AddColumn order, paired with the Columns dictionary. Adding a name twice
        /// replaces the dictionary entry but appends the name again, so AllColumns then lists the
        /// newer model twice.
        /// </summary>
        List<string> _columnnames;
        /// <summary>
        /// Cache of the visible columns in display order; null means it is rebuilt on the next read
        /// of SelectedColumns.
        /// </summary>
        List<ColumnModel> _selectedcolumns;
        /// <summary>
        /// Set once templates have been looked up. Nothing in this class clears it, so columns
        /// added afterwards are not given looked-up templates.
        /// </summary>
        bool _columnsvalidated;
        readonly Lazy<PaginationHeaderModel> _paginationheader;
        Lazy<List<object>> _columnheaders;
        string _viewmode;

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Every added column, hidden ones included, in AddColumn order rather than display order,
        /// returned after an attempt to validate the templates.
        /// </summary>
        public List<ColumnModel> AllColumns
        {
            get
            {
                this.ValidateColumnTemplates();
                var columnmodels = new List<ColumnModel>();
                foreach (var n in this._columnnames)
                    columnmodels.Add(this.Columns[n]);
                return columnmodels;
            }
        }

        public string ClassName { get; set; }

        protected Dictionary<string, ColumnModel> Columns { get; }

        /// <summary>
        /// Each read builds a new list of new header controls, or returns null when the model is
        /// not ready.
        /// </summary>
        public List<object> ColumnHeaders { get => this.ValidateColumnHeaders(); }

        public Pagination.PaginationItem CurrentItem { get; private set; }

        public string DataSetName { get; set; }

        #endregion

        #region [UI] CONTROL/CLASS/ELEMENT BINDING INTERSECTION

        /// <summary>
        /// The name of the class applied on the root frame element.
        /// </summary>
        public string DialogClassName { get; set; }

        #endregion

        #region BINDABLE PROPERTIES

        [NotifyProperty]
        public partial object EmptyRecordSetIndication { get; set; }

        [NotifyProperty]
        public partial bool EnableAutoGrid { get; set; }

        [NotifyProperty]
        public partial object Error { get; private set; }

        /// <summary>
        /// The text label, usually resource-tags="{ns:tag}text".
        /// </summary>
        public string Label { get; set; }

        public bool IsDataReady => this._state == State.ready;

        public bool IsRecordSetEmpty => this.Rows.Count == 0;

        public bool IsDynamicallyBound { get; set; }

        public bool IsPaginationEnabled { get; set; }

        public bool IsRowClickEnabled { get; set; }

        /// <summary>
        /// Rows are visible only when there is no error, the state is ready and there is at least
        /// one row. The updating, requery and ready transitions raise change notifications for this
        /// property.
        /// </summary>
        public bool IsRowsVisible => this.Error == null && this._state == State.ready && this.IsRecordSetEmpty == false;

        public PaginationHeaderModel PaginationHeader => this._paginationheader.Value;

        [NotifyProperty]
        public partial object ProgressIndication { get; private set; }

        public ObservableCollection<object> Rows { get; }

        public string RowStyleProperty { get; set; }

        public string RowClassProperty { get; set; }

        public List<ColumnModel> SelectedColumns { get => this.ValidateSelectedColumns(); }

        [NotifyProperty]
        public partial string SortingKey { get; set; }

        public bool SortDescending { get; set; }

        [NotifyProperty]
        public partial string Template { get; private set; }

        internal Control TemplateSource { get; private set; }

        [NotifyProperty]
        public partial string ViewMode { get; set; }

        #endregion

        #region EVENTS

        public event EventHandler RequeryRequested;

        public event EventHandler ColumnSelectionChanged;

        public event EventHandler RowClicked;

        public event EventHandler ResultReady;

        #endregion

        #region [DEBUG]

        /// <summary>
        /// Only Trace(string) honours this flag; Trace(bool, string) logs whenever its condition
        /// holds. Because of Conditional("DEBUG"), calls to all three helpers, including the
        /// evaluation of their message arguments, are dropped in builds without DEBUG.
        /// </summary>
        public bool Verbose = false;

        public override string ToString() => this.GetType().Name + "(" + this._state.ToString() + "," + this.Label + ")";

        [Conditional("DEBUG")]
        protected void Trace(string message) { if (this.Verbose) RTE.console.log("[" + this + "] " + message); }

        [Conditional("DEBUG")]
        protected void Trace(bool condition, string message) { if (condition) RTE.console.log("[" + this + "] " + message); }

        [Conditional("DEBUG")]
        protected void Warning(string message) => RTE.console.warn(message);

        #endregion

        #region PRIVATE + INTERNAL WORK

        PaginationHeaderModel ValidatePaginationHeader()
        {
            PaginationHeaderModel result = null;
            if (this.IsPaginationEnabled == true)
            {
                result = new PaginationHeaderModel();
                result.TableView = this;
            }
            return result;
        }

        /// <summary>
        /// Without a TemplateSource this returns silently, and without its Parent it only warns;
        /// both cases leave the work for a later call. Otherwise, each column lacking a Template
        /// gets a DataTemplate looked up from the parent by the column's runtime type and
        /// ResourceKey, where a key of "." means the column name. For example, AddColumn("Price",
        /// ".") looks up key Price. A column with a null key and no template found is left without
        /// one, and no warning is logged.
        /// </summary>
        void ValidateColumnTemplates()
        {
            if (this.TemplateSource == null)
                return;

            if (this.TemplateSource.Parent == null)
                this.Warning("W3904-15: table-view [TemplateSource.Parent] was not set, column-templates not validated.");
            else
            {
                if (this._columnsvalidated == false)
                {
                    this.Trace("M4018-01: validating " + this._columnnames.Count + " column(s) ...");
                    foreach (var n in this._columnnames)
                    {
                        var column = this.Columns[n];
                        if (column != null)
                        {
                            if (column.Template == null)
                            {
                                var resourcekey = column.ResourceKey;
                                if (resourcekey == ".")
                                    resourcekey = column.Name;
                                column.Template = ResourceManager.LookupDataTemplate(this.TemplateSource.Parent, column.GetType(), resourcekey);
                                if (column.Template == null)
                                {
                                    if (resourcekey != null)
                                        this.Warning("W3511-01: column [" + column.Name + "] template [" + resourcekey + "] was not found by [" + this.TemplateSource + "] in [" + this.TemplateSource.Parent.GetDOMPath() + ".");
                                }
                            }
                        }
                    }
                    this.Trace("M4018-02: column templates (" + this.Columns.Count + ") validated.");
                    this._columnsvalidated = true;
                }
            }
        }

        /// <summary>
        /// Builds the list once from the visible columns sorted by Position and caches it until
        /// InvalidateSelectedColumns or SetViewState clears it. Columns added or shown in the
        /// meantime are not included until then.
        /// </summary>
        List<ColumnModel> ValidateSelectedColumns()
        {
            this.ValidateColumnTemplates();
            if (this._selectedcolumns == null)
            {
                var columnmodels = new List<ColumnModel>();
                foreach (var n in this._columnnames)
                {
                    var columnmodel = this.Columns[n];
                    if (columnmodel != null)
                    {
                        if (columnmodel.IsVisible == true)
                            columnmodels.Add(columnmodel);
                    }
                }
                // List.Sort is not stable, so columns that share a Position may come out in any
                // order.
                columnmodels.Sort(new ColumnPositionComparer());
                this.Trace("M4535-02: validated " + columnmodels.Count + " selected columns.");
                this._selectedcolumns = columnmodels;
            }
            return this._selectedcolumns;
        }

        /// <summary>
        /// Works only in the ready state. It makes one header control per selected column, each
        /// bound to this model and tagged with the column name that ToggleSortOrder uses as the
        /// sorting key, plus a trailing header with no column. A column without an explicit Width
        /// gets FloorInt(99 / n) percent, where n counts all selected columns: 3 columns give "33%"
        /// and 4 give "24%". With no selected columns the loop never runs, so nothing is divided by
        /// zero.
        /// </summary>
        List<object> ValidateColumnHeaders()
        {
            if (this._state == State.ready)
            {
                var columnheaders = new List<object>();
                var nc = this.SelectedColumns.Count;
                int i = 0;
                foreach (var m in this.SelectedColumns)
                {
                    var columnheader = new ColumnHeaderControl();
                    columnheader.DataContext = this;
                    columnheader.Column = m;
                    columnheader.Tag = m.Name;
                    columnheader.Label = DataBindings.CellBindingFactory.GetColumnLabel(m);
                    if (m.Width != null)
                        columnheader.Width = m.Width;
                    else
                        columnheader.Width = Utility.FloorInt(99 / nc) + "%";
                    columnheaders.Add(columnheader);
                    i++;
                }
                columnheaders.Add(new ColumnHeaderControl());
                return columnheaders;
            }
            return null;
        }

        class ColumnPositionComparer : IComparer<ColumnModel>
        {
            public int Compare(ColumnModel x, ColumnModel y)
            {
                if (x.Position < y.Position)
                    return -1;
                else if (x.Position > y.Position)
                    return 1;
                else
                    return 0;
            }
        }

        void InvalidateColumnHeaders()
        {
            this._columnheaders = new Lazy<List<object>>(ValidateColumnHeaders);
        }

        /// <summary>
        /// From initial nothing happens. From ready or failed, the model moves to requery only when
        /// a RequeryRequested handler exists; otherwise it warns and keeps its state. In updating
        /// or requery it throws, so sorting, paging or column changes made during a load raise an
        /// exception after their own fields have already changed.
        /// </summary>
        void InvalidateResult()
        {
            switch (this._state)
            {
                case State.initial:
                    return;

                case State.ready:
                case State.failed:
                    if (this.RequeryRequested != null)
                        this.SetState(State.requery);
                    else
                        this.Warning("W3868-06: table view model requery handler not installed, unable to requery.");
                    return;
            }
            throw new Exception("E3512-08: table view cannot invalidate [" + nameof(TableViewModel) + "] in state " + this._state + ".");
        }

        /// <summary>
        /// Clears the current page item without requesting a requery; the sorting paths follow it
        /// with Invalidate.
        /// </summary>
        void InvalidatePage()
        {
            this.Trace("@" + nameof(InvalidatePage) + " ...");
            this.CurrentItem = null;
        }

        #endregion

        #region PUBLIC WORK

        public void Invalidate()
        {
            this.InvalidateResult();
        }

        /// <summary>
        /// Drops the selected-column cache and requests a requery, which throws while an update is
        /// in progress.
        /// </summary>
        public void InvalidateSelectedColumns()
        {
            this.Trace("@" + nameof(InvalidateSelectedColumns) + " in state [" + this._state.ToString() + "]...");
            this._selectedcolumns = null;
            this.Invalidate();
        }

        /// <summary>
        /// The base notification runs first; ViewMode, EnableAutoGrid and Template changes then get
        /// their extra handling.
        /// </summary>
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            switch (name)
            {
                case nameof(ViewMode): this.OnViewModeChanged(); break;
                case nameof(EnableAutoGrid): this.InvalidateControl(); break;
                case nameof(Template): this.Trace("Template := " + this.Template); break;
            }
        }

        /// <summary>
        /// Setting the current state again does nothing. On the first move away from initial,
        /// OnInitialize runs before the state changes; because no call sets initial again, it runs
        /// at most once. RequeryRequested handlers run synchronously while the state is already
        /// requery, so they may call BeginUpdate directly.
        /// </summary>
        void SetState(State snew)
        {
            if (this._state != snew)
            {
                if (this._state == State.initial)
                    this.OnInitialize();

                this.Trace("state " + this._state.ToString() + " -> " + snew.ToString());
                this._state = snew;
                switch (this._state)
                {
                    case State.updating:
                        this.Error = null;
                        this.TriggerPropertyChanged(nameof(IsRowsVisible));
                        break;

                    case State.requery:
                        this.TriggerRequeryRequested();
                        this.TriggerPropertyChanged(nameof(IsRowsVisible));
                        break;

                    // ResultReady handlers run before the headers and template are refreshed, but
                    // they already see IsDataReady as true.
                    case State.ready:
                        this.TriggerResultReady();
                        this.InvalidateColumnHeaders();
                        this.UpdateTemplate();
                        this.TriggerPropertyChanged(nameof(this.IsRowsVisible));
                        this.TriggerPropertyChanged(nameof(this.ColumnHeaders));
                        this.TriggerPropertyChanged(nameof(IsRecordSetEmpty));
                        break;

                    case State.failed:
                        this.SetTemplate("recordset-failed");
                        break;
                }
            }
        }

        /// <summary>
        /// OriginalPosition and Position both start at the column's index, so the third column
        /// added gets 2. The selected-column cache is not cleared here, so a column added after
        /// SelectedColumns was read appears only after an invalidation.
        /// </summary>
        public ColumnModel AddColumn(
            string name,
            string templatekey = null,
            string width = null,
            object label = null,
            string textalign = null)
        {
            var columnmodel = new ColumnModel(this, name);
            columnmodel.ResourceKey = templatekey;
            columnmodel.Width = width;
            columnmodel.Label = label;
            columnmodel.TextAlign = textalign;
            columnmodel.OriginalPosition = this._columnnames.Count;
            columnmodel.Position = this._columnnames.Count;
            this.Columns[name] = columnmodel;
            this._columnnames.Add(name);
            return columnmodel;
        }

        public RowViewModel AddRow(object argument)
        {
            RowViewModel rowmodel;
            // Rows can be added only between BeginUpdate and EndUpdate; each argument is wrapped
            // in a RowViewModel tied to this table.
            if (this._state == State.updating)
            {
                rowmodel = new RowViewModel(this, argument);
                this.Rows.Add(rowmodel);
            }
            else
                throw new Exception("E3512-07: table view model cannot update in state " + this._state.ToString() + ".");
            return rowmodel;
        }

        public void BeginUpdate()
        {
            // A failed model cannot start an update directly and must first move to requery
            // through Invalidate. Calling BeginUpdate while already updating also throws, so
            // updates do not nest.
            switch (this._state)
            {
                case State.initial:
                case State.ready:
                case State.requery:
                    this.SetState(State.updating);
                    break;

                default:
                    throw new Exception("E3512-06: table view model cannot update in state " + this._state.ToString() + ".");
            }
        }

        public void Clear()
        {
            if (this._state == State.updating)
            {
                this.Rows.Clear();
            }
            else
                throw new Exception("E3528-06: table view model can only be cleared in update mode.");
        }

        public bool ClearSorting()
        {
            // Only an existing sort key triggers a page reset and a requery; the method returns
            // true either way.
            if (this.SortingKey != null)
            {
                this.SortingKey = null;
                this.SortDescending = false;
                this.InvalidatePage();
                this.Invalidate();
            }
            return true;
        }

        /// <summary>
        /// Saves only the visible columns, by name and in display order, so hidden columns are
        /// absent from the saved state.
        /// </summary>
        public TableViewState GetViewState()
        {
            var state = new TableViewState();
            state.Columns = new List<ColumnViewState>();
            foreach (var n in this.SelectedColumns)
            {
                state.Columns.Add(new ColumnViewState() { Name = n.Name });
            }
            return state;
        }

        public void EndUpdate()
        {
            if (this._state == State.updating)
            {
                this.SetState(State.ready);
            }
            else
                throw new Exception("E3512-05: table view model cannot update in state " + this._state.ToString() + ".");
        }

        public void ResetPagination()
        {
            this.InvalidatePage();
        }

        /// <summary>
        /// A null state is ignored. Every known column is hidden first; the columns named in the
        /// state are then shown with consecutive positions in the state's order, and unknown names
        /// are skipped. For example, columns A, B and C with a saved list [C, A] leave B hidden, C
        /// at 0 and A at 1. This is allowed only before the first result or during an update;
        /// otherwise it throws.
        /// </summary>
        public void SetViewState(TableViewState viewstate)
        {
            var i = 0;
            if (viewstate != null)
            {
                if (this._state == State.initial || this._state == State.updating)
                {
                    // mark all as irrelevant
                    ColumnModel column;
                    foreach (var n in this._columnnames)
                    {
                        if (this.Columns.TryGetValue(n, out column))
                        {
                            column.IsVisible = false;
                        }
                    }
                    foreach (var c in viewstate.Columns)
                    {
                        if (this.Columns.TryGetValue(c.Name, out column))
                        {
                            column.IsVisible = true;
                            column.Position = i++;
                        }
                    }
                    this._selectedcolumns = null;
                }
                else
                    throw new Exception("E3529-06: column view states cannot be set in state [" + this._state.ToString() + "].");
            }
        }

        /// <summary>
        /// From initial, updating or ready, records the error and moves to failed, which selects
        /// the recordset-failed template. In failed or requery it changes nothing and returns
        /// false.
        /// </summary>
        public bool SetError(object error)
        {
            var ret = false;
            this.Trace("M4784-17: failed in state " + this._state.ToString() + " ...");
            switch (this._state)
            {
                case State.initial:
                case State.updating:
                case State.ready:
                    this.Error = error;
                    this.SetState(State.failed);
                    ret = true;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Forwards the parameters to the pagination header, which exists only if pagination was
        /// enabled when the header was first read.
        /// </summary>
        public void SetPagination(Pagination.PaginationParameters pp)
        {
            this.Trace("@" + nameof(SetPagination) + "(" + pp.Skip + ", " + pp.Top + ") ...");
            this.PaginationHeader.Apply(pp);
        }

        /// <summary>
        /// Stores the selected page item and requests a requery so a listener can load that page.
        /// </summary>
        public void SetPaginationItem(Pagination.PaginationItem item)
        {
            this.Trace("@" + nameof(SetPaginationItem) + "(" + item.Offset + ", " + item.Fetch + ") [" + item + "] ...");
            this.CurrentItem = item;
            this.Invalidate();
        }

        public void SetTemplateSource(Control control)
        {
            this.TemplateSource = control;
        }

        /// <summary>
        /// Returns false with a warning when the header has no column or the column is not
        /// sortable; otherwise it sorts by the header's Tag.
        /// </summary>
        public bool ToggleSortOrder(ColumnHeaderControl columnheader)
        {
            var handled = false;
            var column = columnheader.Column;
            if (column != null)
            {
                if (column.IsSortable == true)
                    handled = this.ToggleSortOrder(columnheader.Tag);
                else
                    this.Warning("R3760-03: column [" + columnheader.Column + "] is not sortable.");
            }
            else
                this.Warning("R3760-02: column header [" + columnheader + "] has no associated column [" + columnheader.DataContext + "].");
            return handled;
        }

        /// <summary>
        /// A new tag sorts ascending by that tag, the current tag flips the direction, and an empty
        /// tag clears sorting; each path resets the page and requests a requery. For example,
        /// clicking Name gives Name ascending, clicking it again gives Name descending, and then
        /// clicking Date gives Date ascending. Always returns true.
        /// </summary>
        bool ToggleSortOrder(string tag)
        {
            var result = true;
            this.Trace("M4242-11: toggle sort order (" + this.SortingKey + " -> " + tag + ") ...");
            if (tag.IsEmptyString() == false)
            {
                if (tag != this.SortingKey)
                {
                    this.SortingKey = tag;
                    this.SortDescending = false;
                    this.InvalidatePage();
                    this.Invalidate();
                }
                else if (this.SortingKey != null)
                {
                    this.SortDescending = !this.SortDescending;
                    this.InvalidatePage();
                    this.Invalidate();
                }
            }
            else
            {
                this.SortingKey = null;
                this.SortDescending = false;
                this.InvalidatePage();
                this.Invalidate();
            }
            return result;
        }

        /// <summary>
        /// Handlers receive the row as sender and null event arguments.
        /// </summary>
        public virtual void OnRowClicked(RowViewModel row)
        {
            if (this.RowClicked != null)
                this.RowClicked(row, null);
        }

        // PRIVATE

        internal void ApplyColumnSelection()
        {
            // The cache is dropped before listeners are notified, so a listener that reads
            // SelectedColumns gets the rebuilt list.
            this.InvalidateSelectedColumns();
            this.TriggerColumnSelectionChanged();
        }

        /// <summary>
        /// Hook for derived models, called from SetState before the first state change.
        /// </summary>
        protected virtual void OnInitialize()
        {

        }

        #endregion

        #region [UI] COLUMN HEADER CONTROL BINDING INTERSECTION

        /// <summary>
        /// A null or empty tag reports none. Otherwise the header shows ascending or descending
        /// only when its tag equals the current SortingKey.
        /// </summary>
        public ColumnHeaderSortingState GetColumnSortingState(ColumnHeaderControl control)
        {
            var tag = control.Tag;
            var sorting = ColumnHeaderSortingState.none;

            if (tag.IsEmptyString())
                tag = null;

            if (tag != null)
            {
                if (this.SortingKey == tag)
                    sorting = this.SortDescending == true
                        ? ColumnHeaderSortingState.descending
                        : ColumnHeaderSortingState.ascending;
            }
            return sorting;
        }

        #endregion

        #region VIEW INTERSECTION

        /// <summary>
        /// With no TemplateSource set, template and EnableAutoGrid changes are recorded but no
        /// control is told about them.
        /// </summary>
        void InvalidateControl()
        {
            var control = this.TemplateSource;
            if (control != null)
                control.Invalidate();
        }

        #region TABLE/GRID (AUTO-VIEW)

        /// <summary>
        /// A null ViewMode counts as table. The template is recomputed only when the effective mode
        /// differs from the last one recorded.
        /// </summary>
        void OnViewModeChanged()
        {
            var viewmode = this.ViewMode ?? "table";
            if (viewmode != this._viewmode)
            {
                this.Trace("M4480-01: switch to view-mode " + this.ViewMode + " ...");
                this._viewmode = viewmode;
                this.UpdateTemplate();
            }
        }

        #endregion

        void TriggerRequeryRequested()
        {
            if (this.RequeryRequested != null)
                this.RequeryRequested(this, null);
            else
                this.Warning("W3512-02: table view event [" + nameof(RequeryRequested) + "] had no listeners.");
        }

        void TriggerColumnSelectionChanged()
        {
            if (this.ColumnSelectionChanged != null)
                this.ColumnSelectionChanged(this, null);
        }

        void TriggerResultReady()
        {
            if (this.ResultReady != null)
                this.ResultReady(this, null);
        }

        /// <summary>
        /// Before data is ready, the loading template is used whatever the mode. Once ready, grid
        /// selects the grid template, and any other value, including null, selects the table
        /// template.
        /// </summary>
        void UpdateTemplate()
        {
            string templatekey = null;
            if (this.IsDataReady == true)
            {
                switch (this.ViewMode)
                {
                    case "grid":
                        templatekey = "grid-view-mode";
                        break;

                    default:
                        templatekey = "table-view-mode";
                        break;
                }
            }
            else
                templatekey = "recordset-loading";

            this.SetTemplate(templatekey);
        }

        /// <summary>
        /// Only a real change assigns Template and asks TemplateSource, when one is set, to
        /// invalidate, so repeating the same key causes no extra invalidation.
        /// </summary>
        void SetTemplate(string template)
        {
            if (this.Template != template)
            {
                this.Template = template;
                this.Trace("M4470-02: using template " + this.Template + " ...");
                this.InvalidateControl();
            }
        }

        #endregion
    }
}
