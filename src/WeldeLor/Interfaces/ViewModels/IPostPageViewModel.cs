using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.ViewModels
{
    /// <summary>
    /// A post list that its page's infinite scroll can extend.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IPostPageViewModel
    {
        Task LoadMoreStoriesAsync();
    }
}
