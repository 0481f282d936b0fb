namespace QUASADEX.UI.Models.Abstract
{
    /// <summary>
    /// Marks a state in which the model is busy.
    /// </summary>
    public interface IWorking
    {
    }
}
