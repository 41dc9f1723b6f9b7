namespace MIVEVEX.Xbox.Models
{
    /// <summary>
    /// The content descriptor of a rating.
    /// </summary>
    public enum ContentRatingType
    {
        None,
        Violence,
        SomeViolence
    }
}
