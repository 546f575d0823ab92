/*
 * Extends ICommand with an awaitable ExecuteAsync and a parameterless CanExecute check.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace CylaNo.ViewModels
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();
        bool CanExecute();
    }
}
