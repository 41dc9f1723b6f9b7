/*
 * Gives an object a string key for matching it against its counterpart during a merge.
 */
namespace MIVEVEX.Xbox.Common.Merge
{
    public interface IMergeable
    {
        string MergeIdentifier { get; }
    }
}
