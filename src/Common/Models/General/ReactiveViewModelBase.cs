/*
 * Base class for reactive view models that gives each instance its own cancellation source through
 * a protected field. Disposing the instance, or finalizing it, cancels that source and sets
 * IsDisposed, so work in derived classes that watches the token can stop.
 */
using Common.Interfaces.Models;
using ReactiveUI;
using System;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Common.Models.General
{
    [Preserve(AllMembers = true)]
    public class ReactiveViewModelBase : ReactiveObject, IReactiveViewModel, IDisposable
    {
        protected readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        public bool IsDisposed
        {
            get;
            set;
        }

        public ReactiveViewModelBase()
        {
        }

        ~ReactiveViewModelBase()
        {
            Dispose();
        }

        public virtual void Dispose()
        {
            cancellationTokenSource.Cancel();
            IsDisposed = true;
        }
    }
}
