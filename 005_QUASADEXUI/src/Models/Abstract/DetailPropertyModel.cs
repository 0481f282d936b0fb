/*
 * Represents one row of a detail property table, bound to a column descriptor and to the
 * DetailModel that owns it. Value changes made after loading ends are passed to the parent's
 * OnDetailChanged, which writes them into the record and recomputes validity.
 */
using CS2JS;
using CS2JS.Attributes;
using DORSANIA.Controls;
using DORSANIA.Model;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using static CS2JS.JavaScript.RTE;
using QUASADEX.Commands.Database;



namespace QUASADEX.UI.Models.Abstract
    {
    public partial class DetailPropertyModel : ObservableObject
        {
        public ColumnDescriptor Descriptor { get; private set; }

        public object Header { get; set; }

        [NotifyProperty]
        public partial object Indicator { get; set; }

        public bool IsLoading { get; set; }
        
        public bool IsValid { get; set; }

        public string Name => Descriptor.Name;

        public DetailModel Parent { get; private set; }

        [NotifyProperty]
        public partial object Value { get; set; }

        /// <summary>
        /// The parent's Current, which is null outside Editing.
        /// </summary>
        public object Record => Parent.Current;

        public object Selection { get; set; }

        public string Template { get; set; }

        public bool Verbose { get; set; }


        public DetailPropertyModel(DetailModel parent, ColumnDescriptor descriptor)
            {
            Parent = parent;
            Descriptor = descriptor;
            // Starts as loading so that setting the first Value does not report a change to the
            // parent.
            IsLoading = true;
            IsValid = true;
            }

        public override string ToString() => GetType().Name+"("+Name+")";

        void Trace(string message)
            {
            if (Verbose)
                {
                console.log("["+this+"] " + message);
                }
            }

        protected override void OnPropertyChanged(string name)
            {
            base.OnPropertyChanged(name);

            // Only Value changes made after loading reach the parent. Every other property change
            // is only traced, and only when Verbose is on.
            if (!IsLoading && name == nameof(Value))
                {
                Trace("R4134-11: property " + Descriptor.Name + " := " + Value);
                Parent.OnDetailChanged(this);
                }
            else
                {
                Trace("R4138-13: property " + Descriptor.Name + " := " + Value + " (loading)");
                }
            }
        }
    }
