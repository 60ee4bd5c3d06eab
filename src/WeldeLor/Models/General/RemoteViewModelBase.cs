/*
 * Reactive view model base that keeps the constructor's optional item id apart from the bindable
 * ItemId. The field itemIdToLoad is fixed at construction and may be null. ItemId starts as
 * Guid.Empty and raises change notification only when set to a different value.
 */
using System;
using Common.Models.General;
using ReactiveUI;
using Xamarin.Forms;

namespace WeldeLor.Models.General
{
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public class RemoteViewModelBase : ReactiveViewModelBase
    {
        /// <summary>Stores the identifier for the requested item.</summary>
        protected readonly Guid? itemIdToLoad;

        private Guid itemId;

        public Guid ItemId
        {
            get => itemId;
            set => this.RaiseAndSetIfChanged(ref itemId, value);
        }

        public RemoteViewModelBase(Guid? itemId = null)
        {
            itemIdToLoad = itemId;
        }
    }
}
