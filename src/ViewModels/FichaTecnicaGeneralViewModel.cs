using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels
{
    public class FichaTecnicaGeneralViewModel : BaseViewModel
    {
        public FichaTecnicaGeneralViewModel(Componente componente, bool saved) { }
    }
}
