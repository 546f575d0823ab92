using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels
{
    public class LoginAdminViewModel : BaseViewModel
    {
        public LoginAdminViewModel() { }
    }
}
