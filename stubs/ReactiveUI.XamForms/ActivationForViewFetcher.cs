// Stand-in for ReactiveUI.XamForms' view activation: pages are active between Appearing and
// Disappearing, other elements while they have a parent. Registered in Splat's locator by the
// static constructors of the reactive page and view.
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Reflection;
using Splat;
using Xamarin.Forms;

namespace ReactiveUI.XamForms
{
    /// <summary>
    /// Any Element type gets affinity 10 and any other type 0; a view that is not an Element is
    /// reported inactive once and never changes.
    /// </summary>
    public class ActivationForViewFetcher : IActivationForViewFetcher
    {
        static readonly object gate = new object();
        static bool registered;

        /// <summary>Registers the fetcher with Splat's locator once.</summary>
        internal static void EnsureRegistered()
        {
            lock (gate)
            {
                if (registered)
                    return;
                registered = true;
                Locator.CurrentMutable.Register(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
            }
        }

        public int GetAffinityForView(Type view) =>
            typeof(Element).GetTypeInfo().IsAssignableFrom(view.GetTypeInfo()) ? 10 : 0;

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            if (view is Page page)
            {
                var appearing = Observable.FromEventPattern<EventHandler, EventArgs>(h => page.Appearing += h, h => page.Appearing -= h).Select(_ => true);
                var disappearing = Observable.FromEventPattern<EventHandler, EventArgs>(h => page.Disappearing += h, h => page.Disappearing -= h).Select(_ => false);
                return appearing.Merge(disappearing).DistinctUntilChanged();
            }

            if (view is Element element)
            {
                return Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(h => element.PropertyChanged += h, h => element.PropertyChanged -= h)
                    .Where(e => e.EventArgs.PropertyName == nameof(Element.Parent))
                    .Select(_ => element.Parent != null)
                    .StartWith(element.Parent != null)
                    .DistinctUntilChanged();
            }

            return Observable.Return(false);
        }
    }
}
