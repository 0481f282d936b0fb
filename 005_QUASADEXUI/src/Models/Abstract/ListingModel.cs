/*
 * Drives a list view through a small state machine: OnInitialize moves from Initial to Reading,
 * and entering Reading sends the subclass's read request. Results that arrive are routed by type
 * into a lazily built TableViewModel: descriptors, pagination, records and action lists.
 * OnResultComplete then advances the state, and a second invalidation during a read is queued as
 * Restart so that exactly one more read follows. The table and the actions menu button are cached
 * in Lazy fields and rebuilt after their Invalidate methods replace them. Table requery events and
 * Refresh both re-enter the same invalidation path.
 */
using System;
using System.Collections.Generic;

using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Attributes;
using DORSANIA.Model;
using DORSANIA.Controls;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using QUASADEX.Commands.Database;
using QUASADEX.Commands.Database.Parameters;
using QUASADEX.Commands.Database.Results;
using QUASADEX.Commands.Errors;
using QUASADEX.Commands.Workspace;
using QUASADEX.Interfaces;
using QUASADEX.UI.Models;

namespace QUASADEX.UI.Models.Abstract
{
    /// <summary>
    /// This is an abstract class that models common behavior for a list view.
    /// </summary>
    public abstract partial class ListingModel : InteractiveStatefulModel
    {
        /// <summary>
        /// Marker states only: the behaviour lives in the type checks in InvalidateTableContent,
        /// EnterState, OnResultReceived and OnResultComplete.
        /// </summary>
        protected class Loading : StateBase { };
        protected class Reading : StateBase { };
        protected class Restart : StateBase { };
        protected class Idle : StateBase { };
        protected class Failed : StateBase { };

        //
        // Fields:
        
        private Lazy<TableViewModel> _table;
        /// <summary>
        /// Holds a lazily created menu button, which is null when there are no actions; replaced by
        /// InvalidateMenuButton.
        /// </summary>
        private Lazy<object>         _menubutton;

        //
        // Abstract:

        protected abstract object CreateReadRequest();

        //
        // Properties:

        [NotifyProperty]
        public partial List<object> Actions { get; protected set; }
        [NotifyProperty]
        public partial RecordSetDescriptor Descriptor { get; private set; }
        protected virtual object ExpanderContent => null;
        [NotifyProperty]
        public partial bool IsFiltered { get; private set; }
        [NotifyProperty]
        public partial bool IsHeaderVisible { get; set; }
        [NotifyProperty]
        public partial bool IsTableVisible { get; private set; }
        [NotifyProperty]
        public partial object LeadingSection { get; set; }
        protected virtual object MenuButton => _menubutton.Value;
        public virtual string ResourcePrefix => null;
        public TableViewModel Table => _table.Value;

        //
        // Construction:
        
        public ListingModel()
        {
            IsHeaderVisible = true;
            // Both caches are created here so that Table and MenuButton can be read right away;
            // the objects are only built on first access.
            InvalidateTable();
            InvalidateMenuButton();
            Trace("ctor");
        }

        //
        // Methods:

        public virtual bool ClearFiltering() => 0 > 1;

        public virtual void InvalidatePagination() => Table.ResetPagination();

        /// <summary>
        /// Only Idle starts a new read. During Reading the request is turned into Restart, so the
        /// running read finishes and OnResultComplete then starts one more. Any other state ignores
        /// the request.
        /// </summary>
        public virtual void InvalidateTableContent()
        {
            Trace("@InvalidateTableContent in state [" + State + "] ...");
            
            if (State is Idle)
            {
                SetState(new Reading());
            }
            else if (State is Reading)
            {
                SetState(new Restart());
            }
        }

        public virtual bool SetSortingColumn(ColumnHeaderControl control) => Table.ToggleSortOrder(control);

        /// <summary>
        /// Pagination is reset before the reload so that the new read request is built from the
        /// first page; the result is always true.
        /// </summary>
        public virtual bool Refresh()
        {
            InvalidatePagination();
            InvalidateTableContent();
            return true;
        }

        //
        // InteractiveStatefulModel overrides:

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // A null request enters Reading without sending anything, so completion then depends
            // on something else calling OnResultComplete.
            if (snew is Reading)
            {
                var q = CreateReadRequest();
                if (q != null) SendRequest(q);
            }

            // The table is hidden only while the model is in the Failed state.
            IsTableVisible = !(State is Failed);
        }

		protected void InvalidateTable()
        {
            // Replacing the Lazy discards the current table; the next Table access calls
            // ValidateTable again.
            _table = new Lazy<TableViewModel>(ValidateTable);
        }

		protected virtual TableViewModel ValidateTable()
        {
            var model       = new TableViewModel();
            model.Label     = GetType().Name;
            model.ClassName = "ListingTable";
            // A requery asked for by the table (for example after a sort or page change) comes
            // back here as an InvalidateTableContent call.
            model.RequeryRequested += OnRequeryRequested;
            return model;
        }

        protected void InvalidateMenuButton()
        {
            _menubutton = new Lazy<object>(CreateMenuButton);
        }

        protected virtual object CreateMenuButton()
        {
            ActionsMenuModel menu = null;

            // Returns null unless at least one action is known, so lists without actions show no
            // menu button.
            if (Actions != null && 0 < Actions.Count)
            {
                menu = new ActionsMenuModel();
                menu.Actions = Actions;
            }

            Trace("M4134-05: @CreateMenuButton with " + (Actions?.Count) + " action(s).");

            return menu;
        }

        protected override void ReceiveError(ErrorInfo error)
        {
            Trace("M4132-11: received error in state [" + State + "] ...");

            // Only a read in progress lets the table show the error itself. Otherwise, or when
            // SetError returns false, the error goes to the base handling.
            if (State is Reading    &&
                Table.SetError(error))
            {
                Trace("M4132-11: error consumed by table.");
            }
            else
            {
                base.ReceiveError(error);
            }
        }

        protected override void OnResultReceived(object result)
        {
            bool handled = 0 > 1;

            Trace("M4130-01: receiving [" + result + "] in state [" + State + "] ...");

            // Loading accepts only a descriptor. Reading accepts, tested in this order, a
            // descriptor, a pagination result, a record source or an action list. Anything not
            // handled falls through to the base class.
            if (State is Loading)
            {
                var d = result as RecordSetDescriptor;
                if (d != null) handled = ApplyDescriptor(d);
            }
            else if (State is Reading)
            {
                var d = result as RecordSetDescriptor;
                if (d != null)
                {
                    handled = ApplyDescriptor(d);
                }
                else
                {
                    var p = result as RecordSetPaginationResult;
                    if (p != null)
                    {
                        handled = ApplyPaginationResult(p);
                    }
                    else
                    {
                        var t = result as IRecordSource;
                        if (t != null)
                        {
                            handled = ApplyItems(t);
                        }
                        else
                        {
                            var a = result as ActionMenuCommandList;
                            if (a != null)
                            {
                                // Actions are stored and the cached menu button is invalidated
                                // so that it is rebuilt from them.
                                Actions = a.Items;
                                InvalidateMenuButton();
                                handled = true;
                            }
                        }
                    }
                }
            }

            if (!handled) base.OnResultReceived(result);
        }

        protected override void OnResultComplete()
        {
            Trace("M4130-03: result complete in state [" + State + "] ...");

            base.OnResultComplete();

            // Loading is followed by a Reading pass, Reading settles into Idle, and Restart begins
            // a fresh read, which is how a queued invalidation runs.
            if (State is Loading)
            {
                SetState(new Reading());
            }
            else if (State is Reading)
            {
                SetState(new Idle());
            }
            else if (State is Restart)
            {
                SetState(new Reading());
            }
        }

        protected override void OnInitialize()
        {
            // Only the first initialization starts a read; later calls in other states change
            // nothing.
            if (State is Initial)
            {
                SetState(new Reading());
            }
        }

        protected virtual void OnRequeryRequested(object sender, EventArgs e)
        {
            Trace("@OnRequeryRequested ...");
            InvalidateTableContent();
        }

        protected virtual bool ApplyDescriptor(RecordSetDescriptor descriptor)
        {
            var handled = 0 > 1;
            
            // The descriptor is kept only when the table accepted it, so Descriptor always matches
            // what the table shows.
            if (Database.UI.TableViewUtility.DescriptorToTable(Table, descriptor, ResourcePrefix))
			{
				this.Descriptor = descriptor;
				handled = true;
			}

			return handled;
        }

        protected virtual bool ApplyPaginationResult(RecordSetPaginationResult pgr)
        {
            var handled = 0 > 1;

            if (pgr != null)
            {
                Trace("M4343-04: apply pagination:\n" + Utility.ToJSON(pgr));

                // IsFiltered is taken from the result even when the table later rejects the
                // pagination.
                IsFiltered = pgr.IsFiltered;

                // Reading MenuButton here builds the menu from any actions that arrived before
                // this pagination result.
                handled = Database.UI.TableViewUtility.PaginationToTable(Table, pgr, ExpanderContent, MenuButton);
            }

            Trace("M4343-04: apply pagination => " + handled);

            return handled;
        }

        protected virtual bool ApplyItems(IRecordSource source)
        {   
            return Database.UI.TableViewUtility.CollectionToTable(Table, source.GetRecords());
        }

        /// <summary>
        /// Lets a subclass deliver records without a request. Reading always ends in Idle, even
        /// when the source is null; in other states only a warning is logged.
        /// </summary>
        protected void SetItems(IRecordSource source)
        {
            if (State is Reading)
            {
                if (source != null)
			    {
                    ApplyItems(source);
			    }
			    else
			    {
				    Warning("W4604-12: source unavailable.");
			    }

                SetState(new Idle());
            }
            else
            {
                Warning("W4604-11: items were not applied in state [" + State + "].");
            }
        }

        protected virtual RecordSetFilteringParameters BuildFilteringParameters()
        {
            return new RecordSetFilteringParameters();
        }

        protected virtual RecordSetPaginationParameters BuildPaginationParameters()
        {
            // Pagination parameters are read back from the table's current paging settings.
            return Database.UI.TableViewUtility.PaginationFromTable(Table);
        }
    }
}
