/*
 * Builds the poll view in code: a pull-to-refresh wraps a task loader whose result view lists the
 * Loader's active answers and routes taps to the bound command.
 */
using WeldeLor.Behaviors;
using WeldeLor.Converters;
using WeldeLor.Resources.Dictionaries;
using WeldeLor.ViewModels.Favorites;
using WeldeLor.Views.General;
using ReactiveUI.XamForms;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Core;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace WeldeLor.Views.Poll {
    [XamlFilePath("Views\\Poll\\PollPage.xaml")]
    public partial class PollPage : ReactiveContentView<PollPageViewModel> {
        /// <summary>
        /// The answers grid shows four columns on desktop and one on phones and tablets in either
        /// orientation.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(new BaseDictionary());
            resources.MergedDictionaries.Add(new ButtonStyles());
            resources.MergedDictionaries.Add(new ControlTemplateDictionary());
            resources.MergedDictionaries.Add(new NewsDictionary());
            resources.Add("IsEqualConverter", new IsEqualConverter());
            resources.Add("ToUppercaseConverter", new ToUppercaseConverter());
            resources.Add("GuidNullOrEmptyToVisibilityConverter", new GuidNullOrEmptyToVisibilityConverter());

            var pollRefreshView = new global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh();
            var loaderView = new global::Sharpnado.TaskLoaderView.TaskLoaderView();
            var answersList = new SfListView();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("pollPage", this);
            if (StyleId == null) {
                StyleId = "pollPage";
            }
            nameScope.RegisterName("taskLoaderView", loaderView);
            if (loaderView.StyleId == null) {
                loaderView.StyleId = "taskLoaderView";
            }
            nameScope.RegisterName("pollAnswers", answersList);
            if (answersList.StyleId == null) {
                answersList.StyleId = "pollAnswers";
            }
            pollPage = this;
            taskLoaderView = loaderView;
            pollAnswers = answersList;

            Resources = resources;
            SetDynamicResource(BackgroundColorProperty, "Gray-White");
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            pollRefreshView.SetBinding(global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.RefreshCommandProperty, "Loader.RefreshCommand");
            pollRefreshView.SetBinding(global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.IsRefreshingProperty, "Loader.ShowRefresher");
            pollRefreshView.SetDynamicResource(global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.ProgressStrokeColorProperty, "PrimaryDarkColor");

            loaderView.Style = (Style)Resources["TaskLoaderStyle"];
            loaderView.SetBinding(global::Sharpnado.TaskLoaderView.TaskLoaderView.TaskLoaderNotifierProperty, "Loader");

            var loadingIndicator = new LoadingIndicator {
                IsVisible = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            loaderView.SetValue(global::Sharpnado.TaskLoaderView.TaskLoaderView.LoadingViewProperty, loadingIndicator);

            var emptyView = new LoaderEmptyView();
            emptyView.SetBinding(LoaderEmptyView.RefreshCommandProperty, "Loader.ReloadCommand");
            loaderView.SetValue(global::Sharpnado.TaskLoaderView.TaskLoaderView.EmptyViewProperty, emptyView);

            var errorView = new LoaderErrorView();
            errorView.SetBinding(LoaderErrorView.RefreshCommandProperty, "Loader.ReloadCommand");
            loaderView.SetValue(global::Sharpnado.TaskLoaderView.TaskLoaderView.ErrorViewProperty, errorView);

            answersList.SetValue(SfListView.OrientationProperty, global::Syncfusion.ListView.XForms.Orientation.Vertical);
            answersList.SetValue(SfListView.AutoFitModeProperty, AutoFitMode.Height);
            answersList.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            answersList.SetValue(SfListView.ItemSpacingProperty, new Thickness(4d));
            answersList.SetValue(SfListView.IsScrollBarVisibleProperty, true);
            answersList.SetBinding(SfListView.ItemsSourceProperty, "Loader.Result.ActiveAnswers");
            answersList.Style = (Style)Resources["SfListViewStyle"];

            var headerTemplate = new DataTemplate();
            ((IDataTemplate)headerTemplate).LoadTemplate = new HeaderTemplateLoader {
                parentValues = new object[] { headerTemplate, answersList, loaderView, pollRefreshView, this },
                root = this
            }.LoadDataTemplate;
            answersList.SetValue(SfListView.HeaderTemplateProperty, headerTemplate);

            var footerTemplate = new DataTemplate();
            ((IDataTemplate)footerTemplate).LoadTemplate = new FooterTemplateLoader {
                parentValues = new object[] { footerTemplate, answersList, loaderView, pollRefreshView, this },
                root = this
            }.LoadDataTemplate;
            answersList.SetValue(SfListView.FooterTemplateProperty, footerTemplate);

            answersList.Behaviors.Add(new SfListViewNestedScrollBehavior());

            var paddingBehavior = new SfListViewPaddingBehavior();
            paddingBehavior.Padding = (OnIdiom<Thickness>)Resources["Header.Page.Main.SfListView.Padding"];
            answersList.Behaviors.Add(paddingBehavior);

            var tapBehavior = new SfListViewTapBehavior();
            tapBehavior.SetBinding(SfListViewTapBehavior.CommandProperty, new Binding("BindingContext.PollAnswerSelectedCommand", source: this));
            answersList.Behaviors.Add(tapBehavior);

            var answerTemplate = new DataTemplate();
            ((IDataTemplate)answerTemplate).LoadTemplate = new AnswerTemplateLoader {
                parentValues = new object[] { answerTemplate, answersList, loaderView, pollRefreshView, this },
                root = this
            }.LoadDataTemplate;
            answersList.SetValue(SfListView.ItemTemplateProperty, answerTemplate);

            var spanCount = new OnPlatformOrientationIntValue {
                Desktop = 4,
                PhonePortrait = 1,
                PhoneLandscape = 1,
                TabletPortrait = 1,
                TabletLandscape = 1
            };
            var gridLayout = new GridLayout();
            var spanTarget = new SimpleValueTargetProvider(new object[] { gridLayout, answersList, loaderView, pollRefreshView, this }, GridLayout.SpanCountProperty, nameScope);
            var spanProvider = new XamlServiceProvider();
            spanProvider.Add(typeof(IProvideValueTarget), spanTarget);
            spanProvider.Add(typeof(IReferenceProvider), spanTarget);
            gridLayout.SpanCount = (int)((IMarkupExtension)spanCount).ProvideValue(spanProvider);
            answersList.SetValue(SfListView.LayoutManagerProperty, gridLayout);

            loaderView.SetValue(global::Sharpnado.TaskLoaderView.TaskLoaderView.ResultViewProperty, answersList);
            pollRefreshView.SetValue(global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.PullableContentProperty, loaderView);
            SetValue(ContentView.ContentProperty, pollRefreshView);
        }
    }
}
