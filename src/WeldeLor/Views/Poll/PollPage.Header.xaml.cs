/*
 * Builds the poll page's header as a vertical stack of an image and three labels, each bound by a
 * string path under Loader.Result, so values appear once the binding context supplies a loaded
 * result.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using ReactiveUI;
using ReactiveUI.XamForms;

using WeldeLor.ViewModels.Favorites;

using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Common.ViewModels.Poll;

namespace WeldeLor.Views.Poll
{
	public partial class PollPage : ReactiveContentView<PollPageViewModel>
	{
		/// <summary>
		/// Static, so its bindings resolve against whatever binding context the returned layout
		/// inherits once it is placed in the page.
		/// </summary>
		private static View CreatePollHeader()
		{
			var image = new Image();
			image.SetBinding(Image.SourceProperty, "Loader.Result.Poll.ImageUrl");

			var nameLabel = new Label();
			nameLabel.SetBinding(Label.TextProperty, "Loader.Result.Poll.Name");

			var descriptionLabel = new Label();
			descriptionLabel.SetBinding(Label.TextProperty, "Loader.Result.Poll.Description");

			var questionLabel = new Label();
			// Unlike the other bindings, this one reads the active question rather than the poll
			// itself.
			questionLabel.SetBinding(Label.TextProperty, "Loader.Result.ActiveQuestion.Name");

			return new StackLayout
			{
				Children =
				{
					image,
					nameLabel,
					descriptionLabel,
					questionLabel
				}
			};
		}
	}
}
