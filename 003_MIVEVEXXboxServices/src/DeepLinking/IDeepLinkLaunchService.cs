/*
 * Contract for recording, launching and cancelling a deep-link target taken from launch
 * parameters.
 */
namespace MIVEVEX.Xbox.Services.DeepLinking
{
    public interface IDeepLinkLaunchService
    {
        bool IsApplicationLaunchedDeepLinked { get; }
        bool LaunchDeepLink();
        void SetDeepLinkTargetParameters(string inputParameters);
        void CancelDeepLink();
    }
}
