using Xamarin.Forms.Xaml;
using WeldeLor.ViewModels.General;
using WeldeLor.Controls;

namespace WeldeLor.Views.General
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PostPage : InfiniteScrollContentPage<PostPageViewModel>
	{
	}
}
