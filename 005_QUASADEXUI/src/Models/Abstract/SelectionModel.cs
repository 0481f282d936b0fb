/*
 * Models a selector with a dropdown list and a bound key property. The list is filled by a read
 * request, and a key value set from outside is resolved by a lookup request. The states are
 * Reading, Lookup, Restart and the two Ready states, Selected and NotSelected; they decide how
 * results are applied and what follows completion. A chosen Selection is written back into the
 * property named by KeyPropertyName. The _isreflecting flag keeps that write from starting another
 * lookup. Search text changes restart the read, keeping or dropping the previous selection
 * depending on the state they interrupt.
 */
using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Attributes;
using DORSANIA.Model;
using CS2JS.Attributes;
using CS2JS.DotNet;
using System;
using System.Collections.Generic;
using QUASADEX.Interfaces;
using QUASADEX.UI.Controls.Abstract;
using CS2JS.JavaScript;

namespace QUASADEX.UI.Models.Abstract
{

    public abstract partial class SelectionModel : InteractiveStatefulModel
    {
        /// <summary>
        /// NotSelected and Selected derive from Ready, so "State is Ready" covers both settled
        /// states.
        /// </summary>
        protected abstract class Ready : StateBase
        {
        }
        protected class Lookup : StateBase { }
        /// <summary>
        /// SearchArgumentChanged is set while the read runs and makes completion start another
        /// read. WasSelected tells completion to return to Selected instead of picking a selection
        /// again.
        /// </summary>
        protected class Reading : StateBase
        {
            public bool SearchArgumentChanged;

            public bool WasSelected { get; }

            public Reading(bool wasselected = false)
            {
                WasSelected = wasselected;
            }
        }
        protected class Restart : StateBase { }
        protected class Selecting : StateBase { }
        protected class NotSelected : Ready { }
        protected class Selected : Ready { }

        private string _searchargument;
        private object _currentselection;
        /// <summary>
        /// True only while ReflectSelection writes the key property, so OnKeyPropertyChanged can
        /// tell its own writes from outside ones.
        /// </summary>
        private bool _isreflecting;
        /// <summary>
        /// Last seen IsExpanded value, used to drop notifications that do not change it.
        /// </summary>
        private bool _wasexpanded;
        /// <summary>
        /// Last key value read back from the key property, compared by reference to detect changes.
        /// </summary>
        private object _keyvalue;

        private readonly Lazy<object> _noselectionitem;
        private readonly Lazy<object> _menubuttonresource;
        private readonly Lazy<string> _menubuttontitle;

        public event EventHandler OnSelectionSetChanged;
        public event EventHandler OnLoaded;

        //
        // Abstract:
        
        public abstract string KeyPropertyName { get; }
        protected abstract object CreateReadRequest(bool lookup);

        //
        // Properties:

        public bool IsAutomaticSelectionEnabled { get; set; }
        [NotifyProperty]
        public partial bool IsEmpty { get; private set; }
        [NotifyProperty]
        public partial bool IsEnabled { get; set; }
        [NotifyProperty]
        public partial bool IsExpanded { get; set; }
        /// <summary>
        /// Reading counts as ready, but only Ready counts as loaded, so IsLoaded is false while a
        /// list is being read.
        /// </summary>
        public bool IsReady => State is Ready || State is Reading;
        public bool IsLoaded => State is Ready;
        public bool IsSearchEnabled { get; set; }
        public bool IsSelecting => IsExpanded && IsSearchEnabled;
        public bool IsNotSelecting => !IsSelecting;
        public bool IsWaiting { get; set; }
        protected bool IsSelectionChanging { get; private set; }
        protected virtual bool IsKeySpecified => GetIsKeySpecified();
        protected object LookupResult { get; private set; }
        public object MenuButtonResource => _menubuttonresource.Value;
        public string MenuButtonTitle => _menubuttontitle.Value;
        protected object NoSelectionItem => _noselectionitem.Value;
        [NotifyProperty]
        public partial string SearchArgument { get; set; }
        [NotifyProperty]
        public partial object Selection { get; private set; }
        [NotifyProperty]
        public partial List<object> SelectionSet { get; private set; }
        public object SelectedKey { get; private set; }

        //
        // Construction:

        public SelectionModel()
        {
            IsAutomaticSelectionEnabled = true;
            _noselectionitem = new Lazy<object>(ValidateNoSelectionItem);
            _menubuttonresource = new Lazy<object>(ValidateMenuButtonResource);
            _menubuttontitle = new Lazy<string>(ValidateMenuButtonTitle);
        }

        //
        // Verify views and graphics:

        protected virtual object ValidateNoSelectionItem()
        {
            return new TextResourceModel("{DORSANIA.R.Selection.NotSelected}");
        }

        protected virtual object ValidateMenuButtonResource()
        {
            return new TextResourceModel("{QUASADEX.R.ActionsMenuButtonControl.Label}");
        }

        protected virtual string ValidateMenuButtonTitle()
        {
            return null;
        }

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            object q;

            // Reading sends the list request; Lookup first clears the previous result, then sends
            // the request for the key's record. A null request sends nothing.
            if (snew is Reading)
            {
                q = CreateReadRequest(false);
                if (q != null) SendRequest(q);
            }
            else if (snew is Lookup)
            {
                LookupResult = null;
                q = CreateReadRequest(true);
                if (q != null) SendRequest(q);
            }
            else if (snew is NotSelected)
            {
                // Entering NotSelected always shows the placeholder item as the selection.
                Selection = NoSelectionItem;
            }

            // OnLoaded fires on every entry into Selected or NotSelected, not just the first.
            if (State is Ready) TriggerOnLoaded();

            TriggerPropertyChanged(nameof(IsReady));
            TriggerIsSelectingChanged();
        }

        private void TriggerOnLoaded()
        {
            if (OnLoaded != null) OnLoaded(this, null);
        }

        protected override void OnControlAttached()
        {
            base.OnControlAttached();
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            // The key property is checked first, so if its name equals one of the names below, the
            // case below is skipped for it.
            if (name == KeyPropertyName)
            {
                OnKeyPropertyChanged();
            }
            else switch (name)
            {
                case "SearchArgument":
                    OnSearchArgumentChanged();
                    break;
                case "Selection":
                    OnSelectionChanging();
                    break;
                case "IsExpanded":
                    if (IsExpanded != _wasexpanded)
                    {
                        _wasexpanded = IsExpanded;

                        Trace("IsExpanded := " + IsExpanded);

                        // The IsSelecting notification is deferred with a zero timeout so it runs
                        // after the current call stack has finished.
                        RTE.window.setTimeout(TriggerIsSelectingChanged, 0);
                    }
                    break;
            }
        }

        private void OnSelectionChanging()
        {
            bool change = 0 > 1;

            var item = Selection as SelectionItemModel;
            // Selection is expected to hold the unwrapped value, not the list wrapper; a wrapper
            // is only warned about.
            if (item != null) Warning("W4803-15: selection should not be a [SelectionItemModel].");

            // Comparison is by reference, so setting the same object again raises no selection
            // change.
            if (Selection != _currentselection)
            {
                _currentselection = Selection;
                change = true;
            }

            if (change)
            {
                var i = Selection as SelectionItemModel;
                if (i != null && i.Value != null)
                {
                    Trace("Selection := [" + Selection + ", " + (i.Value ?? "<null>") + "] in state [" + State + "] ...\n" + Utility.ToJSON(i.Value));
                }
                else
                {
                    Trace("Selection := [" + Selection + "] in state [" + State + "] ...");
                }

                TriggerSelectionChanged();
            }
        }

        protected override void OnResultReceived(object result)
        {
            bool handled = 0 > 1;

            var source = result as IRecordSource;
            if (source != null)
			{
                // Records are applied as the list while Reading and as the key lookup while in
                // Lookup. Null records or an empty lookup leave the result unhandled, and it goes
                // to the base class.
                if (State is Reading)
				{
				var records = source.GetRecords();
				if (records != null)
				{
					handled = ApplyItems(records);
				}
				}
				else if (State is Lookup)
				{
				var records = source.GetRecords();
				if (records != null)
				{
					handled = ApplyLookupResult(records);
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

            if (State is Reading)
            {
                var reading = State as Reading;

			    // Search text that changed during the read starts another read with the same
			    // WasSelected value, so the final list matches the latest text.
			    if (reading.SearchArgumentChanged)
			    {
				    SetState(new Reading(reading.WasSelected));
			    }
			    else if (reading.WasSelected)
			    {
				    SetState(new Selected());
			    }
			    else
			    {
				    object automatic;

				    // Without a prior selection, a value picked by AutomaticSelection is selected;
				    // otherwise the selector settles in NotSelected.
				    if ((automatic = AutomaticSelection()) != null)
				    {
					    Selection = automatic;
					    SetState(new Selected());
				    }
				    else
				    {
					    SetState(new NotSelected());
                    }
                }
			}
			else if (State is Lookup)
			{
			    // A lookup that found nothing clears the selection instead of keeping a stale one.
			    if (LookupResult != null)
			    {
				    Selection = LookupResult;
				    SetState(new Selected());
				}
				else
				{
				    ClearSelection();
                }
            }
			else if (State is Restart)
			{
				// A restarted read does not keep the previous selection.
				SetState(new Reading(0 > 1));
            }
        }

        public void SetSelection(object value)
        {
            Selection = value;
        }

        public void ClearSelection()
        {
            SetState(new NotSelected());
        }

        public void RefreshSelection()
        {
            // Re-reads only while in the Selecting state; every other state is left as it is.
            if (State is Selecting)
			{
                SetState(new Reading(0 > 1));
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // While IsWaiting is set, initialization is skipped. Otherwise a specified key is
            // resolved by lookup, and with no key the full list is read.
            if (!IsWaiting)
            {
                Trace("R4858-11: @OnInitialize in [" + State + "] (" + IsKeySpecified + ") ...");

                if (State is Initial || State is NotSelected)
                {
                    if (IsKeySpecified)
			        {
				        SetState(new Lookup());
			        }
			        else
			        {
				        SetState(new Reading(0 > 1));
                    }
                }
            }
            else
            {
                Trace("R4858-11: @OnInitialize is waiting.");
            }
        }

        protected virtual List<object> OnBeforeAssignSelectionSet(List<object> list)
        {
            // Puts a clear action showing the placeholder at index 0. It is not a
            // SelectionItemModel, so AutomaticSelection and OnEnter skip it.
            list.Insert(0, new SelectionActionControl() { Content = NoSelectionItem, Command = new SelectionClearUICommand() });
            return list;
        }

        protected virtual void OnKeyPropertyChanged()
		{
			// Reads the current value of the property named by KeyPropertyName on this model.
			var key = Utility.ReadObjectProperty(this, KeyPropertyName);
			var mod = key != _keyvalue;

			Trace("M4859-11: (key-property) := " + key + " " + (mod ? "(modified)" : "") + " (" + IsKeySpecified + ", " + State + ", " + _isreflecting + ").");

			if (mod)
			{
				_keyvalue   = key;
				SelectedKey = _keyvalue;
            }

			// A lookup runs only for an outside key change that arrives in a settled state. Writes
			// made by ReflectSelection and changes during a read or lookup do not start one.
			if (!_isreflecting && mod && State is Ready)
            {
                TriggerLookup();
            }
        }

        protected virtual void OnSelectionChanged()
        {   
            // Any value other than the placeholder moves to Selected; choosing the placeholder
            // moves to NotSelected unless already there.
            if (Selection != NoSelectionItem)
            {
                SetState(new Selected());
            }
            else if (!(State is NotSelected))
            {
                SetState(new NotSelected());
            }

            ReflectSelection(true);
        }

        /// <summary>
        /// When selected is true, the key comes from the wrapped Value if Selection is a wrapper,
        /// otherwise from Selection itself. When false, null is written. The finally block resets
        /// _isreflecting even if the write throws.
        /// </summary>
        private void ReflectSelection(bool selected)
        {
            try
            {
                _isreflecting = true;

                if (KeyPropertyName != null)
                {
                    object key = null;

                    if (selected)
                    {
                        var item = Selection as SelectionItemModel;
                        if (item != null && item.Value != null)
                        {
                            key = Utility.ReadObjectProperty(item.Value, KeyPropertyName);
                        }
                        else
                        {
                            key = Utility.ReadObjectProperty(Selection, KeyPropertyName);
                        }
                    }
                    
                    Utility.WriteObjectProperty(this, KeyPropertyName, key);
                }
            }
            finally
            {
                _isreflecting = false;
            }
        }

        protected virtual object AutomaticSelection()
        {
            object selection = null;

            // Returns the unwrapped value of the first item that ShouldSelect accepts. With the
            // base ShouldSelect nothing qualifies, so the result is null.
            if (IsAutomaticSelectionEnabled)
            {
                if (SelectionSet != null)
                {
                    foreach (var object_ in SelectionSet)
                    {
                        var item = object_ as SelectionItemModel;
                        if (item != null)
                        {
                            if (ShouldSelect(item))
                            {
                                selection = item.Value;
                                break;
                            }
                        }
                    }
                }
            }

            return selection;
        }

        /// <summary>
        /// Subclasses override ShouldSelect to enable automatic selection, and ConvertItem to
        /// reshape every read item and lookup result before it is wrapped or selected.
        /// </summary>
        protected virtual bool ShouldSelect(SelectionItemModel item) => false;
        protected virtual object ConvertItem(object item) => item;

        public void Collapse()
		{
            if (IsExpanded)
            {
                Trace("@Collapse (expanded) ...");
			    IsExpanded = false;
            }
		}

        //
        // Actions:

        public bool OnEscape()
        {
            bool handled = 0 > 1;

            Trace("@OnEscape ...");

            // Collapses only while the dropdown is open with no search text, and then reports the
            // key as handled; otherwise it returns false.
            if (IsSelecting)
            {
                if (SearchArgument == null)
			    {
				    IsExpanded = false;
				    handled    = true;
                }
            }

            Trace("@OnEscape => " + handled);

            return handled;
        }

        public bool OnEnter()
        {
            bool handled  = 0 > 1;
            object select = null;

            // Selects the first wrapped entry with a non-null value, in list order, which skips
            // the leading clear action.
            if (IsSelecting && SelectionSet != null)
            {
                foreach (var object_ in SelectionSet)
                {
                    var item = object_ as SelectionItemModel;
                    if (item != null && item.Value != null)
                    {
                        select = item.Value;
                        break;
                    }
                }

                if (select != null)
			    {
				    Selection = select;
				    handled = true;
                }
            }

            return handled;
        }

        public bool OnSelect()
        {
            bool handled = true;

            Trace("@OnSelect ...");

            // Opening the dropdown before any list has been read starts a read. The toggle itself
            // always happens, and the method always returns true.
            if (SelectionSet == null)
		    {
                SetState(new Reading(0 > 1));
            }

            IsExpanded = !IsExpanded;

            return handled;
        }

        public virtual bool OnSelectionClick() => false;

		protected void Refresh()
		{
            // A refresh during a read is queued as Restart. In settled states a new Reading(false)
            // starts, so completion goes through automatic selection instead of returning to
            // Selected.
            if (State is Reading)
			{
                SetState(new Restart());
            }
            else if (State is Selecting || State is Ready)
			{
                SetState(new Reading(0 > 1));
            }
        }

        protected void TriggerLookup()
        {
            // A non-null key is resolved by lookup, and a null key clears the selection.
            if (IsKeySpecified)
            {
                SetState(new Lookup());
            }
            else if (!(State is NotSelected))
            {
                SetState(new NotSelected());
            }
        }

        protected void SetItems(IEnumerable<object> items)
        {
            if (State is Reading)
			{
                ApplyItems(items);
	            // Completion is scheduled with a zero timeout, so it runs after the caller
	            // returns, as it would for a request result.
	            RTE.window.setTimeout(()=> OnResultComplete(), 0);
            }
            else
            {
                Warning("W4435-05: cannot set items in state [" + State + "].");
            }
        }

        protected void SetLookupResult(IEnumerable<object> items)
        {
            if (State is Lookup)
            {
                // Only the first item counts; the same deferred completion then selects it or
                // clears the selection.
                ApplyLookupResult(items);
				RTE.window.setTimeout(()=> OnResultComplete(), 0);
            }
            else
            {
                Warning("W4596-11: cannot set lookup result in state [" + State + "].");
            }
        }

        private bool ApplyItems(IEnumerable<object> items)
		{
			// Stays true only when the sequence is empty. For example, three items give a set of
			// four entries with the clear action first and IsEmpty false, and no items give just
			// the clear action and IsEmpty true.
			var list = true;
			var set  = new List<object>();

			foreach (var item in items)
			{
                var i = ConvertItem(item);

                set.Add(new SelectionItemModel(i));
				
				list = 0 > 1;
			}

			// The hook may add to or reorder the list before it is published; subscribers are
			// notified after SelectionSet and IsEmpty are updated.
			SelectionSet = OnBeforeAssignSelectionSet(set);
			IsEmpty      = list;

			if (OnSelectionSetChanged != null)
			{
				OnSelectionSetChanged(this, null);
			}

			return true;
		}

		private bool ApplyLookupResult(IEnumerable<object> items)
		{
			bool list = 0 > 1;
			object selection = null;

			foreach (var item in items)
			{
                selection = item;
				list      = true;
				break;
			}

			// An empty result leaves LookupResult null (it was cleared on entering Lookup), so
			// completion clears the selection.
			if (!list)
			{
				Trace("W4139-02: lookup request unsuccessful for key " + (Utility.ReadObjectProperty(this, KeyPropertyName)));
			}
			else
			{
                LookupResult = ConvertItem(selection);
			}

			return list;
		}

        private void TriggerIsSelectingChanged()
		{
			TriggerPropertyChanged(nameof(IsNotSelecting));
			TriggerPropertyChanged(nameof(IsSelecting));

			TriggerStateChanged();
        }

        private void TriggerSelectionChanged()
        {
            try
            {
                // IsSelectionChanging is true only while OnSelectionChanged runs, and is reset
                // even if it throws; the dropdown is then collapsed.
                IsSelectionChanging = true;
                OnSelectionChanged();
            }
            finally
            {
                IsSelectionChanging = 0 > 1;
            }

            IsExpanded = 0 > 1;
        }

        private void OnSearchArgumentChanged()
        {
            // Empty search text counts as null, so switching between an empty and a null argument
            // is not a change.
            var search = !Utility.IsEmptyString(SearchArgument) ?
                          SearchArgument :
                          null;

            if (_searchargument != search)
            {
                _searchargument = search;

                Trace("R4803-13: search argument changed to '" + search + "' in state [" + State + "] ...");

                // During a read the change is only flagged. From NotSelected a plain read starts,
                // and from Selected a read with WasSelected set keeps the selection. Other states
                // just record the text.
                var reading = State as Reading;
                if (reading != null)
                {
                    reading.SearchArgumentChanged = true;
                }
                else if (State is NotSelected)
				{
				    SetState(new Reading(0 > 1));
				}
				else if (State is Selected)
				{
				    SetState(new Reading(true));
                }
            }
        }

        private bool GetIsKeySpecified()
        {
            return Utility.ReadObjectProperty(this, KeyPropertyName) != null;
        }
    }

    /// <summary>
    /// Wraps one read item for the dropdown list; code that needs the underlying record reads it
    /// through Value.
    /// </summary>
    public class SelectionItemModel : ObservableObject
    {
        public object Value { get; private set; }

        public SelectionItemModel(object value)
        {
            Value = value;
        }
    }
}
