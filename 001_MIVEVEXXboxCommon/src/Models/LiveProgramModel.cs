namespace MIVEVEX.Xbox.Models
{
    /// <summary>
    /// A program streamed live.
    /// </summary>
    public class LiveProgramModel : ProgramModel
    {
    }
}
