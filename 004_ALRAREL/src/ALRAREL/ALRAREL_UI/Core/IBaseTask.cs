/*
 * Contract for a task linked to a following task, exposing an ID, a status, and both a blocking
 * run and an awaitable run.
 */
using System.Threading.Tasks;

namespace ALRAREL
{
    public interface IBaseTask
    {
        bool HasNext();
        IBaseTask GetNext();

        IBaseTask Next(IBaseTask task);
        int GetID();
        void Run();
        Task RunAsync();
        BaseTask.State GetStatus();
    }
}
