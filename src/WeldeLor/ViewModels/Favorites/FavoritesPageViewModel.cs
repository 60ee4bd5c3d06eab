/*
 * Backs the favorites screen with a selected tab index and four tab view models: radios,
 * playlists, podcasts and news. Each tab view model is created only when its property is first
 * read and is reused afterwards. Because the tab constructors start loading and subscribe to
 * messages, a tab that is never read does no work.
 */
using Common.Models.General;
using ReactiveUI;
using System;
using System.Runtime.Serialization;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Favorites
{	
	[Preserve(AllMembers = true)]
	[DataContract]
	public class FavoritesPageViewModel : ReactiveViewModelBase
    {
		#region Private Fields

		/// <summary>
		/// Raises a change notification only when the value actually differs.
		/// </summary>
		private int selectedPageIndex;
        /// <summary>
        /// Lazy with the default thread-safety mode creates at most one instance per tab, even if
        /// the property is read from several threads.
        /// </summary>
        private readonly Lazy<FavoritesRadiosPageViewModel> radiosPage = new Lazy<FavoritesRadiosPageViewModel>(() => new FavoritesRadiosPageViewModel());
        private readonly Lazy<FavoritesPlaylistPageViewModel> playlistPage = new Lazy<FavoritesPlaylistPageViewModel>(() => new FavoritesPlaylistPageViewModel());
        private readonly Lazy<FavoritesPodcastPageViewModel> podcastPage = new Lazy<FavoritesPodcastPageViewModel>(() => new FavoritesPodcastPageViewModel());
        private readonly Lazy<FavoritesNewsPageViewModel> newsPage = new Lazy<FavoritesNewsPageViewModel>(() => new FavoritesNewsPageViewModel());
		#endregion

		#region Public Properties
		public int SelectedPageIndex
		{
			get => selectedPageIndex;
			set => this.RaiseAndSetIfChanged(ref selectedPageIndex, value);
		}

        public FavoritesRadiosPageViewModel RadiosPageInstance => radiosPage.Value;

        public FavoritesPlaylistPageViewModel PlaylistPageInstance => playlistPage.Value;

        public FavoritesPodcastPageViewModel PodcastPageInstance => podcastPage.Value;

        public FavoritesNewsPageViewModel NewsPageInstance => newsPage.Value;
		#endregion
	}
}
