/*
 * Page listing posts for a category; when the infinite-scroll base page requests more, it hands
 * the request to the bound view model.
 */
using System.Reactive.Linq;
using System.Threading.Tasks;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.ViewModels;
using WeldeLor.ViewModels.General;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using System;
using WeldeLor.Controls;

namespace WeldeLor.Views.General
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostListByCategoryPage : InfiniteScrollContentPage<PostListByCategoryViewModel>
    {
        public PostListByCategoryPage()
        {
            InitializeComponent();
        }

        protected override async Task LoadMoreAsync()
        {
            // If the binding context is null or not an IPostPageViewModel, the pattern match fails
            // and the task completes without loading anything.
            if (BindingContext is IPostPageViewModel viewModel)
            {
                await viewModel.LoadMoreStoriesAsync();
            }
        }
    }
}
