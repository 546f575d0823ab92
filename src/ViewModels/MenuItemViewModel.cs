using System;
using System.Windows.Input;
using CylaNo.Helpers;
using CylaNo.Services;
using GalaSoft.MvvmLight.Command;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Entrada del menu: abre la pagina o el proceso de NavigationService con su nombre.
    /// </summary>
    public class MenuItemViewModel
    {
        public string Title { get; set; }
        public string PageName { get; set; }

        public ICommand NavigateCommand => new RelayCommand(Navigate);

        async void Navigate()
        {
            try
            {
                await new NavigationService().Navigate(PageName);
            }
            catch (Exception ex)
            {
                await Process.ShowErrorMessage(ex, 500);
            }
        }
    }
}
