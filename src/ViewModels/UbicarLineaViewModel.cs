using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels
{
    public class UbicarLineaViewModel : BaseViewModel
    {
        public UbicarLineaViewModel() { }
    }
}
