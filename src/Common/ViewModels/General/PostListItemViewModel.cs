/*
 * A change-notifying view model for one post in a list, holding its identifiers, title, date,
 * reading time, bookmark flag, media, author, category ids and a video flag. Every property stores
 * into a private field through RaiseAndSetIfChanged, so bound views are told of each real change.
 * The properties are also written to and read from JSON with Newtonsoft.
 */
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Collections.Generic;

namespace Common.ViewModels.General
{
    /// <summary>
    /// Keeps all members when the linker trims the app, so reflection-based binding and JSON can
    /// still reach the properties.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class PostListItemViewModel : Models.General.ReactiveViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// These fields are only changed through the property setters, so that a change
        /// notification goes with each new value.
        /// </summary>
        private Guid itemId;
        private string name;
		private string slug;
		private DateTimeOffset? date;
		private TimeSpan? averageReadingTime;
		private bool isBookmarked;
		private string media;
		private Guid? authorId;
		private string author;
		private List<Guid> categoryIds;
		private bool isVideoAssigned;

		#endregion
				
		#region Public Properties

		/// <summary>
		/// A Guid cannot be null, so it is always written and needs no null handling.
		/// </summary>
		[JsonProperty]
        public Guid ItemId
        {
            get => itemId;
            set => this.RaiseAndSetIfChanged(ref itemId, value);
        }

		/// <summary>
		/// Properties marked with NullValueHandling.Ignore are left out of the JSON when they are
		/// null, instead of being written as null.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Slug
		{
			get => slug;
			set => this.RaiseAndSetIfChanged(ref slug, value);
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Name
        {
            get => name;
            set => this.RaiseAndSetIfChanged(ref name, value);
        }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public DateTimeOffset? Date
        {
            get => date;
            set => this.RaiseAndSetIfChanged(ref date, value);
        }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public TimeSpan? AverageReadingTime
		{
			get => averageReadingTime;
			set => this.RaiseAndSetIfChanged(ref averageReadingTime, value);
		}

		[JsonProperty]
		public bool IsBookmarked
		{
			get => isBookmarked;
			set => this.RaiseAndSetIfChanged(ref isBookmarked, value);
		}


		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Media
		{
			get => media;
			set => this.RaiseAndSetIfChanged(ref media, value);
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Guid? AuthorId
		{
			get => authorId;
			set => this.RaiseAndSetIfChanged(ref authorId, value);
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Author
		{
			get => author;
			set => this.RaiseAndSetIfChanged(ref author, value);
		}

		/// <summary>
		/// RaiseAndSetIfChanged compares list references, so only assigning a new list notifies;
		/// adding to or removing from the current list raises nothing.
		/// </summary>
		[JsonProperty]
		public List<Guid> CategoryIds
		{
			get => categoryIds;
			set => this.RaiseAndSetIfChanged(ref categoryIds, value);
		}

		[JsonProperty]
		public bool IsVideoAssigned
		{
			get => isVideoAssigned;
			set => this.RaiseAndSetIfChanged(ref isVideoAssigned, value);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns an empty string instead of null when no name is set.
		/// </summary>
		public override string ToString()
        {
            return Name ?? "";
        }


        #endregion
    }
}
