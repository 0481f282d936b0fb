/*
 * Drives a detail view of one record as a state machine whose states are the nested classes, while
 * subclasses supply the descriptor, load and save commands. Attaching a control moves Initial to
 * LoadDescriptor. After the descriptor arrives, the model goes to Loading when it has an instance
 * key, or to Creating otherwise, and a received record leads to Editing. OnResultReceived sorts
 * each result by state, and OnResultComplete picks the next state after the whole response. Edits
 * to the property-table rows flow back into Current, and Effectuate goes through Writing to
 * Completed or Failed.
 */
using System;
using CS2JS;
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Model;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using QUASADEX.Interfaces;
using QUASADEX.Commands.Database;



namespace QUASADEX.UI.Models.Abstract
    {
    public abstract partial class DetailModel : InteractiveStatefulModel
        {

        #region - - - - - - Properties - - - - - -

        [NotifyProperty]
        public partial object Body { get; protected set; }

        [NotifyProperty]
        public partial object Current { get; protected set; }

        /// <summary>
        /// Set from the descriptor result while in LoadDescriptor; the table's rows come from its
        /// columns.
        /// </summary>
        protected RecordSetDescriptor Descriptor { get; set; }
        
        [NotifyProperty]
        public partial IRecordDisposition Disposition { get; private set; }

        [NotifyProperty]
        public partial object Indication { get; set; }

        /// <summary>
        /// Also passed to CreateSaveCommand when saving starts, to tell a create from an update.
        /// </summary>
        public bool IsCreating => State is Creating;

        [NotifyProperty]
        public partial bool IsValid { get; private set; }

        #endregion
        #region - - - - - - Data members - - - - - -

        /// <summary>
        /// The table is made on the first read of Table, not in the constructor, so ValidateTable
        /// sees the Descriptor and Current present at that moment.
        /// </summary>
        readonly Lazy<TableViewModel> _table;
        /// <summary>
        /// Holds the record from a load result until Editing copies it into Current. Loading resets
        /// it, so OnResultComplete can tell whether a record arrived.
        /// </summary>
        object _recordreceived;
        
        #endregion
        #region - - - - - - Constructors - - - - - -

        public DetailModel()
            {
            Template = "working";

            // The factory calls the virtual ValidateTable, so a subclass override is used when the
            // table is first needed.
            _table = new Lazy<TableViewModel>(() => ValidateTable());
            }

        #endregion
        #region - - - - - - Methods - - - - - -

        /// <summary>
        /// When this is non-null, row headers become text resources instead of plain column labels.
        /// </summary>
        public virtual string ResourcePrefix => null;

        /// <summary>
        /// Lazy runs ValidateTable once and returns the same result afterwards, a null result
        /// included.
        /// </summary>
        protected TableViewModel Table => _table.Value;

        protected virtual string TemplateCreating => null;

        protected virtual string TemplateEditing => null;

        protected virtual TableViewModel ValidateTable()
            {
            // Without a descriptor no table is made: the else branch warns and null is returned.
            var result = Descriptor == null 
                ? null
                : new TableViewModel()
                    {
                    IsDynamicallyBound = true,
                    ClassName = "PropertyListingTable", 
                    IsPaginationEnabled = false
                    };

            if (result != null)
                {
                // The Header column shows each row's label. The Value column renders each row
                // through its Template property, which ApplyRecordToPropertyTable sets from the
                // column's cell template.
                var cm = result.AddColumn("Header", null, null, null, null);
                cm.CellClassName = "PropertyLabel";
                cm.Width = "20%";
                cm = result.AddColumn("Value", null, null, null, null);
                cm.TemplateProperty = "Template";
                cm.Width = "80%";

                // Rows are filled now; if Current is still null the table stays empty.
                ApplyRecordToPropertyTable(result);
                }
            else
                {
                Warning($"W4434-06: record descriptor unavailable.");
                }

            Trace("ValidateTable => " + result);
            
            return result;
            }

        protected virtual bool Validate()
            {
            var result = true;                

            // Rows that are not DetailPropertyModel are skipped. Once one row is invalid the
            // result stays false, and an empty table gives true.
            foreach (var item in Table.Rows)
                {
                if (item is DetailPropertyModel pm)
                    {
                    result = result && pm.IsValid;
                    }
                }

            Trace("Validate => " + result);

            return result;
            }

        /// <summary>
        /// Returns true only in the Failed state.
        /// </summary>
        public virtual bool Accept()
            {
            var result = false;

            if (State is Failed)
                {
                result = true;
                }

            return result;
            }

        public virtual bool Refresh()
            {
            var result = false;
                
            return result;
            }

        protected override void EnterState(StateBase snew)
            {
            // After SetState, State already holds snew, so the checks below on State and on snew
            // test the same object.
            base.EnterState(snew);

            if (snew is LoadDescriptor)
                {
                Template = "working";
                SendRequest(CreateDescriptorCommand());
                return;
                }

            if (snew is Loading)
                {
                // Cleared before the request, so a record left from earlier cannot pass as the new
                // one.
                _recordreceived = null;
                Template = "working";
                SendRequest(CreateLoadCommand());
                return;
                } 

            if (State is Editing)
                {
                // Current must be set before Table is first read, because the lazy table copies
                // its row values from Current when it is built.
                Current = _recordreceived;
                Body = Table;
                Template = TemplateEditing;
                return;
                } 

            if (State is Creating)
                {
                Template = TemplateCreating;
                return;
                } 

            if (State is Writing wr)
                {
                // Cleared so that OnResultComplete can tell whether this write returned a
                // disposition.
                Disposition = null;
                Template = "working";                 
                SendRequest(wr.Command);
                return;
                } 

            if (State is Completed)
                {
                Template = "completed";                 
                return;
                } 

            if (State is Failed)
                {
                Template = "failed";                 
                return;
                }
            }

        protected abstract object CreateDescriptorCommand();

        protected abstract object CreateLoadCommand();

        protected abstract object CreateSaveCommand(bool creating);

        protected override void ExitState(StateBase sold)
            {
            base.ExitState(sold);

            // Leaving Editing drops Current, so OnDetailChanged no longer writes into it.
            if (sold is Editing)
                {
                Current = null;
                }
            }

        protected override void OnControlAttached()
            {
            base.OnControlAttached();

            // The base has already run Initialize. Only a model still in Initial starts the
            // descriptor request, so attaching again later does not restart loading.
            if (State is Initial)  
                {
                SetState(new LoadDescriptor());
                }
            }

        protected override void OnResultReceived(object result)
            {
            var handled = false; 

            // Each branch sets handled only for results it uses. Anything else goes to the base,
            // which warns and names the current state.
            if (State is LoadDescriptor)
                {
                if (result is RecordSetDescriptor rsd)
                    {
                    Descriptor = rsd;
                    handled = true;
                    }
                }
            else if (State is Loading)
                {
                handled = OnResultLoad(result);
                }
            else if (State is Writing writing)
                {
                if (result is IRecordDisposition disposition)
                    {
                    // The disposition is kept even when it is neither inserted nor updated, so
                    // OnResultComplete still sees that one arrived.
                    Disposition = disposition;

                    switch (disposition.GetDisposition())
                        {
                        case ObjectState.inserted:
                            {
                            handled = OnRecordCreated(disposition.GetKey());
                            break;
                            }
                        case ObjectState.updated:
                            {
                            handled = OnRecordUpdated(disposition.GetKey());
                            break;
                            }
                        default: 
                            {
                            Warning($"W4134-06: record disposition {disposition.GetDisposition()} was not used.");
                            break;
                            }
                        }
                    }
                }
            
            if (!handled)
                {
                base.OnResultReceived(result);
                }
            }

        protected override void OnResultComplete()
            {
            base.OnResultComplete();

            // Runs once, after every item of a response has gone through OnResultReceived or
            // ReceiveError. From LoadDescriptor with a descriptor, HasInstanceKey true leads to
            // Loading and false leads to Creating; without a descriptor the model goes to Failed.
            if (State is LoadDescriptor)
                {
                if (Descriptor != null)
                    {
                    if (_recordreceived != null)
                        {
                        SetState(new Editing());
                        }
                    else if (HasInstanceKey)
                        {
                        SetState(new Loading());
                        }
                    else 
                        {
                        SetState(new Creating());
                        }
                    }
                else 
                    {
                    // An error already received is kept; this one is added only when Error is
                    // null.
                    Error = Error ?? new UIErrorInfo($"E4133-04: model [{this}] descriptor unavailable.");
                    SetState(new Failed());
                    }
                }
            else if (State is Loading)
                {
                if (_recordreceived != null)
                    {
                    SetState(new Editing());
                    }
                else 
                    {
                    Error = Error ?? new UIErrorInfo($"E4133-03: model [{this}] record unavailable.");
                    SetState(new Failed());
                    }
                }
            else if (State is Writing)
                {
                // An ErrorInfo in the same response has set Error through ReceiveError, so the
                // model fails even if a disposition arrived.
                if (Error == null)
                    {
                    if (Disposition != null)
                        {
                        OnWritingSuccessful();
                        }
                    else
                        {
                        Error = new UIErrorInfo($"E4138-11: record disposition was not received.");
                        SetState(new Failed());
                        }
                    }
                else
                    {
                    SetState(new Failed());
                    }
                }
            }

        /// <summary>
        /// Only Editing and Creating react, and only while Current is non-null. A value that passes
        /// OnDetailValidate is written to the property of Current named by the row. Validity is
        /// then recomputed over all rows, and CanEffectuate follows it.
        /// </summary>
        public virtual void OnDetailChanged(DetailPropertyModel model)
            {
            if (State is InteractiveState && Current != null)
                {
                if (OnDetailValidate(model))
                    {
                    Utility.WriteObjectProperty(Current, model.Name, model.Value);
                    }

                IsValid = Validate();
                if (IsValid)
                    {
                    ApplyPropertyTableToRecord();
                    }
                
                CanEffectuate = IsValid;
                }
            }

        /// <summary>
        /// By default every value is accepted and the row is marked valid; an override returning
        /// false keeps the value out of Current.
        /// </summary>
        protected virtual bool OnDetailValidate(DetailPropertyModel model)
            {
            model.IsValid = true;
            return true;
            }

        /// <summary>
        /// Returning false keeps the row out of the table.
        /// </summary>
        protected virtual bool OnPropertyModelCreated(DetailPropertyModel model) => true;

        protected override bool OnCancel()
            {
            // Cancel ends in Final from any state.
            SetState(new Final());
            return true;
            }

        protected virtual void OnWritingSuccessful()
            {
            SetState(new Completed());
            }

        protected override bool OnEffectuate()
            {
            var result = false;

            if (State is InteractiveState)
                {
                // The argument is built before SetState runs, so CreateSaveCommand is called while
                // still in Editing or Creating, with Current still set and the Creating check
                // still accurate.
                SetState(new Writing(CreateSaveCommand(State is Creating)));
                return true;
                }

            // Outside Editing and Creating, the base rule decides.
            result = base.OnEffectuate();

            return result;
            }

        protected virtual bool OnResultLoad(object result)
            {
            var handled = false;

            // Only the first record is used. An empty source leaves handled false, so the result
            // is warned about and OnResultComplete fails with E4133-03.
            if (result is IRecordSource rs)
                {
                foreach (var r in rs.GetRecords())
                    {
                    handled = SetRecordReceived(r);
                    break; // IMPORTANT : ONLY ONE
                    }
                }

            return handled;
            }

        protected virtual bool ShouldRenderColumn(ColumnDescriptor c) => true;

        /// <summary>
        /// Returning true marks the disposition as handled; this default only logs it.
        /// </summary>
        protected virtual bool OnRecordCreated(object instancekey)
            {
            Warning($"R4134-07: OnRecordCreated({instancekey})");
            return true;
            }

        protected virtual bool OnRecordUpdated(object instancekey)
            {
            Warning($"R4134-10: OnRecordUpdated({instancekey})");
            return true;
            }

        protected virtual bool SetRecordReceived(object record)
            {
            _recordreceived = record;
            return true;
            }

        /// <summary>
        /// BeginUpdate and EndUpdate bracket the rebuild, and Clear removes the old rows first.
        /// Descriptor must be set whenever Current is non-null.
        /// </summary>
        protected void ApplyRecordToPropertyTable(TableViewModel table)
            {
            table.BeginUpdate();
            table.Clear();

            if (Current != null)
                {
                foreach (var c in Descriptor.Columns)
                    {
                    if (ShouldRenderColumn(c))
                        {
                        object header;

                        if (ResourcePrefix != null)
                            {
                            // With prefix P and column Name, the key is "{P.Name.Label}".
                            var resname = "{" + ResourcePrefix + "." + c.Name + ".Label}";
                            header = new TextResourceModel(resname);
                            }
                        else
                            {
                            header = c.Label ?? c.Name;
                            }

                        var m = new DetailPropertyModel(this, c);
                        m.Template = c.CellTemplate;
                        m.Header = header;
                        m.Value = Utility.ReadObjectProperty(Current, c.Name);
                        if (OnPropertyModelCreated(m))
                            {
                            // Value was assigned while IsLoading was still true, so the first
                            // value does not call OnDetailChanged; clearing the flag here makes
                            // later edits reach the parent.
                            m.IsLoading = false;
                            table.AddRow(m);
                            }
                        }
                    }
                }
                
            table.EndUpdate();
            }

        void ApplyPropertyTableToRecord()
            {
            }

        /// <summary>
        /// Decides between Loading and Creating once the descriptor has arrived.
        /// </summary>
        protected abstract bool HasInstanceKey { get; }

        protected abstract Type RecordType { get; }

        #endregion
        #region - - - - - - Ancillary classes - - - - - -

        /// <summary>
        /// Groups Editing and Creating, the states in which edits are taken and Effectuate starts a
        /// write.
        /// </summary>
        protected abstract class InteractiveState : StateBase
        {
        public InteractiveState() {}
        }

        protected class LoadDescriptor : StateBase
        {
        public LoadDescriptor() {}
        }

        protected class Loading : StateBase
            {
            public Loading() {}
            }

        protected class Editing : InteractiveState
        {
        public Editing() {}
        }

        protected class Creating : InteractiveState
        {
        public Creating() {}
        }

        protected class Writing : StateBase
            {
            public object Command;
            public Writing(object command) { Command = command; }
            }

        protected class Failed : StateBase
            {
            public Failed() {}
            }

        protected class Completed : StateBase
            {
            public Completed() {}
            }
        #endregion
        }
    }
