namespace MIVEVEX.Xbox.Services.Navigation
{
    /// <summary>
    /// This interface define the set of information that pages needs to fulfill navigation
    /// </summary>

    public interface IRefAppNavigationItem
    {
        /// <summary>
        /// Each page states its back behaviour and legend type.
        /// </summary>
        BackAction BackActionValue { get; }
        NavigationItemType LegendType { get; }
        
    }
}
