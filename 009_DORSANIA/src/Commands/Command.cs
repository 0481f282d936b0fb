using CS2JS;
using CS2JS.DotNet;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Commands
{
    /// <summary>
    /// Базовый класс для любых команд приложения
    /// 
    /// @- attribute -@
    /// Sender: DOM элемент, создавший команду
    /// Parameter: Команду сопровождающий параметр
    /// @category Command
    /// 
    /// </summary>
    public abstract class Command : ObservableObject
    {
        /// <summary>
        /// Sending host browser entity: page element, mouse, key etc
        /// </summary>
        public Element Sender { get; set; }
        /// <summary>
        /// Associated with a command parameter: handler args, text inserted etc. <br/>
        /// In some instances is a parameter assigned as binding source
        /// </summary>
        public object Parameter;
        /// <summary>
        /// User-left context, for example explicit binding source object
        /// </summary>
        public object UserContext;
        /// <summary>
        /// Triggered command (similar to Parameter)
        /// </summary>
        public object Trigger { get; set; }
    }

}
