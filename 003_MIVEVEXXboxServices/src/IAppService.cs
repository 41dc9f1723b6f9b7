/*
 * Start and stop contract for services tied to the application's lifetime.
 */
namespace MIVEVEX.Xbox.Services
{
    public interface IAppService
    {
        void StartService();
        void StopService();
    }
}
