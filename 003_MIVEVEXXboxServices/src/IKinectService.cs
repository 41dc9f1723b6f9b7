/*
 * Exposes whether the Kinect sensor is ready for use.
 */
namespace MIVEVEX.Xbox.Services
{
    public interface IKinectService
    {
        bool IsKinectReady { get; }
    }
}
