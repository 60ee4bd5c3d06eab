/*
 * Holds an artist's identifier, slug, optional media identifier, name and description as
 * observable properties for UI binding. Each setter goes through ReactiveUI's
 * RaiseAndSetIfChanged, which stores the value and raises a change notification only when it
 * differs from the current one.
 */
using Common.Interfaces.ViewModels.General;
using Common.Models.General;
using ReactiveUI;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.General
{
    /// <summary>
    /// <see cref="Artist"/> ViewModel.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ArtistViewModel : ReactiveViewModelBase, IArtistViewModel
    {
        #region Fields

        /// <summary>
        /// A public field, not a property, so writes to it raise no change notification and
        /// bindings do not see them.
        /// </summary>
        public int mediaForeignId;

        private Guid id;
        private string slug;
        /// <summary>
        /// Nullable, so an artist may have no media; ToString then prints nothing after "Media:".
        /// </summary>
        private Guid? mediaId;
        private string name;
        private string description;

        #endregion

        #region Properties

        /// <inheritdoc />
        public Guid Id
        {
            get => id;
            set => this.RaiseAndSetIfChanged(ref id, value);
        }

        /// <inheritdoc />
        public string Slug
        {
            get => slug;
            set => this.RaiseAndSetIfChanged(ref slug, value);
        }

        /// <inheritdoc />
        public Guid? MediaId
        {
            get => mediaId;
            set => this.RaiseAndSetIfChanged(ref mediaId, value);
        }

        /// <inheritdoc />
        public string Name
        {
            get => name;
            set => this.RaiseAndSetIfChanged(ref name, value);
        }

        /// <inheritdoc />
        public string Description
        {
            get => description;
            set => this.RaiseAndSetIfChanged(ref description, value);
        }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public override string ToString() => $"{Name} Media: {MediaId}";

        #endregion
    }
}
