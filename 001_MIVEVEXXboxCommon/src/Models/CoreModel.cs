namespace MIVEVEX.Xbox.Models
{
    /// <summary>
    /// Base of every item a list or search can show.
    /// </summary>
    public abstract class CoreModel
    {
    }
}
