/*
 * Holds one AppContainer, created in the static constructor on first use of the class, and hands
 * every service lookup to it.
 */
using WeldeLor.Bootstrap;

using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels
{
    [Preserve(AllMembers = true)]
    public static class ViewModelLocator
    {
        public static readonly AppContainer Container;

        static ViewModelLocator()
        {
            Container = new AppContainer();
        }

        public static T ResolveService<T>() where T : class
        {
            return Container.ResolveService<T>();
        }
    }
}
