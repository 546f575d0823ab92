using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels
{
    public class ListaViewModel : BaseViewModel
    {
        public ListaViewModel(ParametroCadena parametroCadena) { }
        public ListaViewModel(SubParametroCadena subParametroCadena) { }
    }
}
