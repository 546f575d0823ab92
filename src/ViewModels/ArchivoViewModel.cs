using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels
{
    public class ArchivoViewModel : BaseViewModel
    {
        public ArchivoViewModel(ParametroCadena parametroCadena) { }
        public ArchivoViewModel(SubParametroCadena subParametroCadena) { }
    }
}
