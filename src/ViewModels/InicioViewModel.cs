using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels
{
    public class InicioViewModel : BaseViewModel
    {
        public InicioViewModel() { }
    }
}
