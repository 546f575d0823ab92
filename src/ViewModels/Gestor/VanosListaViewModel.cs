using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels.Gestor
{
    public class VanosListaViewModel : BaseViewModel
    {
        static VanosListaViewModel instance;
        public VanosListaViewModel() { instance = this; }
        public static VanosListaViewModel GetInstance() => instance ?? new VanosListaViewModel();
        public void OnAppearing() { }
        public void LoadVanos(string filtro) { }
    }
}
