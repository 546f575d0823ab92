/*
 * Code-behind for a Xamarin.Forms page with no logic beyond its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginAdminPage : ContentPage
	{
		public LoginAdminPage ()
		{
			// Builds the XAML-declared controls; they are null until this runs.
			InitializeComponent ();
		}
	}
}
