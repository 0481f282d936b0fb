/*
 * Presents a list of items as an HTML select element and keeps SelectedIndex and SelectedValue in
 * step with what the user picks. RenderItems builds one option per item, stores the item on the
 * option, and finds the option whose value matches SelectedValue. OnSelectChange reads the chosen
 * option back and writes SelectedIndex and SelectedValue. OnSelectedValueChanged runs the other
 * way and moves the element's selection to the option whose value matches. Changes to Items
 * invalidate the control, and the options are built again on the next render.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using DORSANIA.Attributes;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <select 
            class='SelectControl' 
            name='select' 
            onchange='OnSelectChange' 
            autocomplete='{binding element=this,path=AutoComplete}'
            />
    ")]
    public partial class SelectControl : LayoutControl
    {
        #region Properties

        [NotifyProperty]
        public partial string AutoComplete { get; set; }

        [NotifyProperty]
        public partial List<object> Items { get; set; }

        [NotifyProperty]
        public partial int SelectedIndex { get; set; }

        [NotifyProperty]
        public partial object SelectedValue { get;set; }

        public object DisplayMember { get; set; }

        public object ValueMember { get; set; }

        [NotifyProperty]
        public partial int Size { get; set; }

        public IEqualityComparer Comparer { get;set; }
        #endregion
        #region Internals

        /// <summary>
        /// Key under which each option element keeps the source item it was built from, so
        /// selection handlers can recover the item without searching Items.
        /// </summary>
        private const string ITEM_PROPERTY = "f2344_20";

        /// <summary>
        /// True only while OnSelectChange is writing SelectedValue, so the trace in
        /// OnPropertyChanged can tell those writes from outside assignments.
        /// </summary>
        private bool _selectionchanging;
        /// <summary>
        /// Records that Items has been non-null at least once; it is never cleared, even when Items
        /// later becomes null.
        /// </summary>
        private bool _itemswereset;

        #endregion

        public SelectControl()
        {
            this.SelectedIndex = 0;
        }

        protected override void RenderComplete()
        {
            // The order matters: attributes and the disabled state go on the element first, and
            // RenderItems must run after the listener is attached because it ends by calling
            // OnSelectChange to publish the initial selection.
            var select = (HTMLSelectElement)this.GetElement("select");
            this.ApplyProperties(select);
            this.OnEnableChanged();
            select.addEventListener("change", this.OnSelectChange);
            this.RenderItems(select);
            base.RenderComplete();
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                // DataContext changes need nothing beyond the base handling.
                case "DataContext":
                    return;

                case "Items":
                    this.Trace("Items := " + Items);
                    if (this.Items != null)
                        this._itemswereset = true;
                    // Invalidate lets the control render again, so RenderItems rebuilds the
                    // options from the new list.
                    this.BindSourceEvents();
                    this.Invalidate();
                    break;

                case "SelectedValue":
                    this.Trace("SelectedValue := " + this.SelectedValue + " (" + this._selectionchanging + ")");
                    this.OnSelectedValueChanged();
                    break;

                case "IsEnabled":
                    this.OnEnableChanged();
                    return;

                case "Size":
                    this.ApplyProperties((HTMLSelectElement)this.TryGetElement("select"));
                    break;

            }

        }

        private void BindSourceEvents()
        {
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Trace("items collection changed ...");
            this.Invalidate();
        }

        private void ApplyProperties(HTMLSelectElement select)
        {
            // A Size of 0 or 1 writes no attribute, so the element keeps its default drop-down
            // form.
            if (1 < this.Size && select != null)
            {
                select.setAttribute("size", this.Size.ToString());
            }
        }

        private void RenderItems(HTMLSelectElement select)
        {
            Element option;
            int i = 0;
            var items = this.Items;
            int index = 0;

            if (select != null)
            {
                if (items != null)
                {
                    // Each option gets an index attribute equal to its position, and its content
                    // is placed through a ContentPresenter parented to the option.
                    foreach (var item in items)
                    {
                        option = select.ownerDocument.createElement("option");
                        select.appendChild(option);
                        Utility.WriteObjectProperty(option, ITEM_PROPERTY, item);
                        option.setAttribute("index", i.ToString());

                        object content = item;
                        // If the display member reads as null, a diagnostic text naming the item
                        // and member is shown instead of an empty option.
                        if (this.DisplayMember != null)
                        {
                            content = Utility.ReadObjectProperty(item, this.DisplayMember);
                            if (content == null)
                                content = @"W2356-22: content [" + item + @"] display member [" + this.DisplayMember + @"] unavailable.";
                        }
                        object value;
                        // With a ValueMember, the comparison value is that member and the value
                        // attribute is written only when it is non-null; without one, the item
                        // itself is the value.
                        if (this.ValueMember != null)
                        {
                            value = Utility.ReadObjectProperty(item, this.ValueMember);
                            if (value != null)
                                option.setAttribute("value", value + "");
                        }
                        else
                            value = item;
                        // With no Comparer the values are compared with ==; otherwise the Comparer
                        // decides. When several items match, the last one wins.
                        bool eq = false;
                        if (Comparer == null)
                        {
                            if (value == this.SelectedValue)
                                eq = true;
                        }
                        else
                            eq = this.Comparer.Equals(value, SelectedValue);

                        if(eq)
                            index = i;

                        ContentPresenter contentPresenter = new ContentPresenter();
                        contentPresenter.Content = content;
                        contentPresenter.Parent = option;

                        ++i;
                    }
                    // Example: for items a, b, c with SelectedValue matching b, index is 1 and
                    // option b is selected. With no match, index stays 0, and OnSelectChange then
                    // sets SelectedValue to a's value.
                    if (0 < i)
                    {
                        select.selectedIndex = index;
                        this.OnSelectChange();
                    }
                }
                else
                {
                    // Called even with no items so that SelectedValue can be cleared when a list
                    // was set earlier.
                    this.OnSelectChange();
                }
            }
        }

        private void OnSelectChange()
        {
            var select = (HTMLSelectElement)this.GetElement("select");
            this.Trace(@"selected index " + select.selectedIndex + @" ...");
            this.SelectedIndex = select.selectedIndex;
            // With no options selectedIndex is -1, item returns null, and the selected value
            // becomes null.
            var option = (HTMLOptionElement)select.item(this.SelectedIndex);

            object item = null;
            if (option != null)
                item = Utility.ReadObjectProperty(option, ITEM_PROPERTY);

            if (item != null && this.ValueMember != null)
                item = Utility.ReadObjectProperty(item, this.ValueMember);

            try
            {
                this._selectionchanging = true;
                // SelectedValue is written only when it differs, which avoids a needless change
                // notification.
                if (this.Items != null)
                {
                    if (this.SelectedValue != item)
                        this.SelectedValue = item;
                }
                else
                {
                    // Before Items has ever been set, an existing SelectedValue is kept so it can
                    // match once the items arrive.
                    if (this._itemswereset)
                        this.SelectedValue = null;
                }

            }
            finally
            {
                this._selectionchanging = false;
            }
        }

        /// <summary>
        /// Counts the element children in order to get the position of the option whose stored
        /// value equals SelectedValue. If nothing matches, the current selection is left unchanged.
        /// </summary>
        private void OnSelectedValueChanged()
        {
            int index = 0;
            var select = (HTMLSelectElement)this.TryGetElement("select");
            if (select != null)
            {
                bool found = false;
                object itemValue;
                for (Node node = select.firstChild; node != null; node = node.nextSibling)
                {
                    if (node.nodeType == NodeType.Element)
                    {
                        itemValue = Utility.ReadObjectProperty(node, ITEM_PROPERTY);
                        if(itemValue != null && this.ValueMember != null)
                            itemValue = Utility.ReadObjectProperty(itemValue, this.ValueMember);
                        if (itemValue == this.SelectedValue)
                        {
                            found = true;
                            break;
                        }
                        ++index;
                    }
                }
                if (found)
                {
                    if (index != select.selectedIndex)
                    {
                        select.selectedIndex = index;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors IsEnabled onto the element's disabled attribute; it does nothing before the
        /// element exists.
        /// </summary>
        private void OnEnableChanged()
        {
            HTMLSelectElement select;
            if ((select = (HTMLSelectElement)this.TryGetElement("select")) != null)
            {
                if (this.IsEnabled)
                {
                    select.removeAttribute("disabled");
                }
                else
                {
                    select.setAttribute("disabled", "");
                }
            }
        }
    }
}
