using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels
{
    public class ComponentesObsViewModel : BaseViewModel
    {
        public ComponentesObsViewModel() { }
    }
}
