/*
 * Lays out a closable panel with Save and Cancel buttons above a Columns presenter, and acts on
 * the DataContext only when it is a ColumnSelectionModel. Save first walks the element tree under
 * Parent and saves every CellModel associated with an element, then calls the model's own Save.
 * Cancel routes a dialog-close command starting at Parent.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Model;
using DORSANIA.Commands;
using DORSANIA.DataBindings;
using DORSANIA.Attributes;

namespace DORSANIA.Controls.Table
{
    [ControlTemplate(@"
        <section class='{ClassName}'>
            <header>
                <div class='HorizontalContainer'>
                    <div>
                        <ContentPresenter Content='{Header}' />
                    </div>
                    <div class='Spacer' />
                    <img src='Images/cancel.png' height='20px' onclick='OnCancel' />
                </div>
            </header>
            <div class='HorizontalContainer'>
                <button class='ShopActionButton' onclick='OnSave'>
                    {DORSANIA.R.Save.ButtonLabel}
                </button>
                <button class='ShopActionButton' onclick='OnCancel'>
                    {DORSANIA.R.Cancel.ButtonLabel}
                </button>
                <!-- <button class='ShopActionButton' onclick='OnSelectAll'>{DORSANIA.R.SelectAll.ButtonLabel}</button> -->
            </div>
            <div>
                <ContentPresenter Content='{Columns}' />
            </div>
        </section>
    ")]
    partial class ColumnSelectionControl : LayoutControl
    {
        public ColumnSelectionControl()
            : base()
        {
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            // Runs after the base render, so the default content decoration is applied to the host
            // element once the template is in place.
            ResourceManager.DefaultContentDecor.ApplyTo(Parent);
        }

        protected void OnCancel()
        {
            CommandManager.SendRoutedCommand(Parent, new DialogCloseCommand(), this);
        }

        protected void OnSave()
        {
            var columns = DataContext as ColumnSelectionModel;
            if (columns != null)
            {
                // Cells are saved before columns.Save(), so the model saves only after every cell
                // found under Parent has been saved. When DataContext is not a
                // ColumnSelectionModel, nothing is saved at all.
                new NodeEnumerator()
                    .WithHandler(SaveCell)
                        .ApplyTo(Parent);
                columns.Save();
            }
        }

        protected void OnSelectAll()
        {
            var columns = DataContext as ColumnSelectionModel;
            if (columns != null)
            {
                columns.SelectAll();
            }
        }

        NodeEnumerationResult SaveCell(Element e)
        {
            var cell = ControlManager.GetAssociatedCell(e) as CellModel;
            if (cell != null)
            {
                cell.Save();
                // An element with an associated cell answers Skip, while elements without a
                // CellModel answer Continue and keep the walk going past them.
                return NodeEnumerationResult.Skip;
            }
            return NodeEnumerationResult.Continue;
        }
    }
}
