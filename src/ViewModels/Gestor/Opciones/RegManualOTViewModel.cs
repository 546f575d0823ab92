using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels.Gestor.Opciones
{
    public class RegManualOTViewModel : BaseViewModel
    {
        public RegManualOTViewModel() { }
        public RegManualOTViewModel(OrdenTrabajo ordenTrabajo) { }
    }
}
