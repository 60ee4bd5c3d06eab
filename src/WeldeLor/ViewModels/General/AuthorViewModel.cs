/*
 * Holds one author's ID, name, slug and media value as bindable properties that also serialize to
 * JSON. Each setter raises a change notification only when the new value differs from the stored
 * one. Name and Media are left out of the JSON when they are null.
 */
using System;
using Newtonsoft.Json;
using ReactiveUI;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.General
{
	[Preserve(AllMembers = true)]
	public class AuthorViewModel : Common.Models.General.ReactiveViewModelBase
	{
		private Guid itemId;
		 
		[JsonProperty]
		public Guid ItemId
		{
			get
			{
				return this.itemId;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref this.itemId, value, nameof(this.ItemId));
			}
		}

		private string name;

		[JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref this.name, value, nameof(this.Name));
			}
		}
		
		private string slug;
		 
		[JsonProperty]
		public string Slug
		{
			get
			{
				return this.slug;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref this.slug, value, nameof(this.Slug));
			}
		}
		private string media;
		 
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Media
		{
			get
			{
				return this.media;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref this.media, value, nameof(this.Media));
			}
		}

		/// <summary>
		/// Falls back to an empty string when Name is null, so display code that calls ToString
		/// never receives null.
		/// </summary>
		public override string ToString() => Name ?? "";
	}
}
