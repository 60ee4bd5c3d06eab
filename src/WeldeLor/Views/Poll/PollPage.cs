/*
 * Builds the poll view's footer in code. Signed-in users get a row of previous, next and submit
 * buttons; otherwise they see a sign-in prompt with a login button. Visibility, enabled state and
 * opacity are not set directly. Data triggers bound to Loader.Result and view-model flags set
 * them, so the footer follows the bound poll state as it changes. Button text comes from
 * Language.Current through an uppercase converter. LookupStaticResource resolves styles and
 * converters, searching parentValues before the application's resources.
 */
#pragma warning disable 1591

using Common.Constants;
using WeldeLor.Controls;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace WeldeLor.Views.Poll {
	public partial class PollPage : global::ReactiveUI.XamForms.ReactiveContentView<global::WeldeLor.ViewModels.Favorites.PollPageViewModel> {

		private sealed partial class FooterTemplate {

			/// <summary>
			/// Returns a new tree on each call. The button grid and the login grid both sit in
			/// rootGrid's single cell, so they overlap and their triggers decide which one shows.
			/// </summary>
			internal object LoadDataTemplate() {
				var rootGrid = new Grid {
					Margin = new Thickness(0, 0, 0, 60),
				};

				var buttonsGrid = new Grid {
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(0, 16, 0, 32),
				};
				// Hides the whole button row when IsLoggedIn is false; loginGrid has the matching
				// trigger for true.
				buttonsGrid.Triggers.Add(new DataTrigger(typeof(Grid)) {
					Binding = new Binding("Loader.Result.IsLoggedIn"),
					Value = "False",
					Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } },
				});
				// Two auto-sized columns. Previous goes in column 0, while next and submit share
				// column 1. Next shows only when IsLastQuestion is false and submit only when it
				// is true, so at most one of them appears.
				buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var previousButton = new SfButton {
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				Grid.SetColumn(previousButton, 0);
				previousButton.Style = (Style)LookupStaticResource("SimpleDarkButtonStyle");
				previousButton.SetBinding(SfButton.TextProperty, new Binding("VotePrevious", converter: (IValueConverter)LookupStaticResource("ToUppercaseConverter"), source: Language.Current));
				previousButton.SetBinding(SfButton.CommandProperty, new Binding("PreviousCommand"));
				// On a one-question poll, where the question is both first and last, previous is
				// hidden and its width set to 0 so its auto column takes no space.
				previousButton.Triggers.Add(new MultiTrigger(typeof(SfButton)) {
					Conditions = {
						new BindingCondition { Binding = new Binding("IsFirstQuestion"), Value = "True" },
						new BindingCondition { Binding = new Binding("IsLastQuestion"), Value = "True" },
					},
					Setters = {
						new Setter { Property = VisualElement.IsVisibleProperty, Value = false },
						new Setter { Property = VisualElement.WidthRequestProperty, Value = 0d },
					},
				});
				// Previous is also hidden on the first question of a longer poll.
				previousButton.Triggers.Add(new DataTrigger(typeof(SfButton)) {
					Binding = new Binding("Loader.Result.IsFirstQuestion"),
					Value = "True",
					Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } },
				});
				buttonsGrid.Children.Add(previousButton);

				// Starts hidden, disabled and at 0.5 opacity, and each trigger below lifts one of
				// these. For example, on question 2 of 3 with no answer picked, next is visible
				// but dimmed and disabled. It becomes enabled at full opacity once the converter
				// yields True for ActiveQuestionAnswerId.
				var nextButton = new SfButton {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					IsVisible = false,
					IsEnabled = false,
					Opacity = 0.5,
				};
				Grid.SetColumn(nextButton, 1);
				nextButton.Style = (Style)LookupStaticResource("SimpleDarkButtonStyle");
				nextButton.SetBinding(SfButton.TextProperty, new Binding("VoteNext", converter: (IValueConverter)LookupStaticResource("ToUppercaseConverter"), source: Language.Current));
				nextButton.SetBinding(SfButton.CommandProperty, new Binding("NextOrSubmitCommand"));
				nextButton.Triggers.Add(new DataTrigger(typeof(SfButton)) {
					Binding = new Binding("Loader.Result.IsLastQuestion"),
					Value = "False",
					Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } },
				});
				nextButton.Triggers.Add(new DataTrigger(typeof(SfButton)) {
					Binding = new Binding("Loader.Result.ActiveQuestionAnswerId", converter: (IValueConverter)LookupStaticResource("GuidNullOrEmptyToVisibilityConverter")),
					Value = "True",
					Setters = {
						new Setter { Property = VisualElement.IsEnabledProperty, Value = true },
						new Setter { Property = VisualElement.OpacityProperty, Value = 1d },
					},
				});
				// Enables next for an already-voted poll even when no answer is selected, so
				// earlier answers can be browsed.
				nextButton.Triggers.Add(new DataTrigger(typeof(SfButton)) {
					Binding = new Binding("Loader.Result.IsAlreadyVoted"),
					Value = "True",
					Setters = {
						new Setter { Property = VisualElement.IsEnabledProperty, Value = true },
						new Setter { Property = VisualElement.OpacityProperty, Value = 1d },
					},
				});
				buttonsGrid.Children.Add(nextButton);

				// Shares column 1 and NextOrSubmitCommand with next; only the label and the
				// triggers differ.
				var submitButton = new SfButton {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					IsVisible = false,
					IsEnabled = false,
					Opacity = 0.5,
				};
				Grid.SetColumn(submitButton, 1);
				submitButton.Style = (Style)LookupStaticResource("SimpleDarkButtonStyle");
				submitButton.SetBinding(SfButton.TextProperty, new Binding("VoteSubmit", converter: (IValueConverter)LookupStaticResource("ToUppercaseConverter"), source: Language.Current));
				submitButton.SetBinding(SfButton.CommandProperty, new Binding("NextOrSubmitCommand"));
				// Shows submit only on the last question of a poll not yet voted on, so
				// already-voted polls never display it.
				submitButton.Triggers.Add(new MultiTrigger(typeof(SfButton)) {
					Conditions = {
						new BindingCondition { Binding = new Binding("Loader.Result.IsLastQuestion"), Value = "True" },
						new BindingCondition { Binding = new Binding("Loader.Result.IsAlreadyVoted"), Value = "False" },
					},
					Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } },
				});
				// Submit stays dimmed and disabled until every question has an answer.
				submitButton.Triggers.Add(new DataTrigger(typeof(SfButton)) {
					Binding = new Binding("Loader.Result.IsAllQuestionsAnswered"),
					Value = "True",
					Setters = {
						new Setter { Property = VisualElement.IsEnabledProperty, Value = true },
						new Setter { Property = VisualElement.OpacityProperty, Value = 1d },
					},
				});
				// Sets disabled and 0.5 opacity while a vote is in progress.
				submitButton.Triggers.Add(new DataTrigger(typeof(SfButton)) {
					Binding = new Binding("VoteInProgress"),
					Value = "True",
					Setters = {
						new Setter { Property = VisualElement.IsEnabledProperty, Value = false },
						new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 },
					},
				});
				// On a one-question poll, submit spans both columns, filling the space the hidden
				// previous button leaves.
				submitButton.Triggers.Add(new MultiTrigger(typeof(SfButton)) {
					Conditions = {
						new BindingCondition { Binding = new Binding("IsFirstQuestion"), Value = "True" },
						new BindingCondition { Binding = new Binding("IsLastQuestion"), Value = "True" },
					},
					Setters = { new Setter { Property = Grid.ColumnSpanProperty, Value = 2 } },
				});
				buttonsGrid.Children.Add(submitButton);
				rootGrid.Children.Add(buttonsGrid);

				// Visible only when the user is not logged in and has not already voted; either
				// trigger alone hides it.
				var loginGrid = new Grid {
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(0, 16, 0, 32),
				};
				loginGrid.Triggers.Add(new DataTrigger(typeof(Grid)) {
					Binding = new Binding("Loader.Result.IsLoggedIn"),
					Value = "True",
					Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } },
				});
				loginGrid.Triggers.Add(new DataTrigger(typeof(Grid)) {
					Binding = new Binding("Loader.Result.IsAlreadyVoted"),
					Value = "True",
					Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } },
				});
				// Two auto rows: the prompt label takes row 0 by default and the login button is
				// placed in row 1.
				loginGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				loginGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var authenticationLabel = new FixedFontSizeLabel();
				authenticationLabel.Style = (Style)LookupStaticResource("Style.Label.Sub");
				authenticationLabel.HorizontalTextAlignment = TextAlignment.Center;
				authenticationLabel.LineBreakMode = LineBreakMode.WordWrap;
				authenticationLabel.SetBinding(Label.TextProperty, new Binding("VoteAuthenticationNeeded", source: Language.Current));
				loginGrid.Children.Add(authenticationLabel);

				var loginButton = new SfButton {
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				Grid.SetRow(loginButton, 1);
				loginButton.Style = (Style)LookupStaticResource("SimpleDarkButtonStyle");
				loginButton.SetBinding(SfButton.TextProperty, new Binding("AuthenticationLoginNow", converter: (IValueConverter)LookupStaticResource("ToUppercaseConverter"), source: Language.Current));
				loginButton.SetBinding(SfButton.CommandProperty, new Binding("LoginCommand"));
				loginGrid.Children.Add(loginButton);
				rootGrid.Children.Add(loginGrid);

				return rootGrid;
			}

			/// <summary>
			/// Walks parentValues in order and returns the first match found in a VisualElement's
			/// Resources. Entries that are not VisualElements, or have null Resources, are skipped.
			/// Callers cast the result, so a key mapped to a resource of the wrong type throws at
			/// the cast.
			/// </summary>
			private object LookupStaticResource(string key) {
				if (parentValues != null) {
					foreach (var value in parentValues) {
						if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
							return resource;
					}
				}
				// Reached when parentValues is null or no element holds the key; the application's
				// resource dictionary is the last place searched.
				return Application.Current.Resources[key];
			}
		}
	}
}
#pragma warning restore 1591
