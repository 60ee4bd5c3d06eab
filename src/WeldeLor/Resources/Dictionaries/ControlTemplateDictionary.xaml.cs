/*
 * Resource dictionary whose entries come from its paired XAML markup, which is compiled at build
 * time.
 */
namespace WeldeLor.Resources.Dictionaries
{
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.Xaml;
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	[PreserveAttribute(AllMembers=true)]
	public partial class ControlTemplateDictionary : ResourceDictionary
	{
		public ControlTemplateDictionary()
		{
			// Loads the resources defined in the XAML; without this call the dictionary stays
			// empty.
			this.InitializeComponent();
		}
	}
}
