using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.Models
{
    /// <summary>
    /// A view model that can be pushed on the navigation stack; it is disposed when popped.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IReactiveViewModel : IDisposable
    {
    }
}
