namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// Represents a message being sent when the Kinect DeviceStatus has Changed.
    /// </summary>
    public class KinectDeviceStatusChangedMessage
    {
    }
}
