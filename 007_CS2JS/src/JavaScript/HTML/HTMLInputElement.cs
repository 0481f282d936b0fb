/*
 * Text and checkbox input. The @ prefix lets the checked property keep its DOM name even though
 * checked is a C# keyword.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface HTMLInputElement : HTMLElement
    {
        string type { get; set; }
        string value { get; set; }

        bool @checked { get; set; }
        bool disabled { get; set; }

        void setSelectionRange(int start, int limit);
        void select();
    }
}
