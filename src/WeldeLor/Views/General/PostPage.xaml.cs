/*
 * Code-behind for an infinite-scroll page that exposes four bindable string properties for its
 * header and category labels, each defaulting to an empty string. The constructor hooks both
 * category tile lists to one Loaded handler, which on Android asks a platform service to enable
 * nested scrolling for the list that raised the event. Load-more requests are passed on to the
 * view model's story loading when the binding context supports it.
 */
using System;
using WeldeLor.Controls;
using WeldeLor.Interfaces.ViewModels;
using WeldeLor.Interfaces.Views;
using WeldeLor.ViewModels.General;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostPage : InfiniteScrollContentPage<PostPageViewModel>
    {
        /// <summary>
        /// ヘッダーのテキストを設定するプロパティ
        /// </summary>
        public static BindableProperty HeaderLabelTextProperty =
            BindableProperty.Create(
                nameof(HeaderLabelText),
                typeof(string),
                typeof(PostPage),
                string.Empty);

        /// <summary>
        /// Reads and writes go through SetValue/GetValue on the static property, so XAML bindings
        /// see changes; the three properties below follow the same pattern.
        /// </summary>
        public string HeaderLabelText
        {
            set => SetValue(HeaderLabelTextProperty, value);
            get => (string)GetValue(HeaderLabelTextProperty);
        }

        /// <summary>
        /// カテゴリーのテキストを設定するプロパティ
        /// </summary>
        public static BindableProperty CategoryLabelTextProperty =
            BindableProperty.Create(
                nameof(CategoryLabelText),
                typeof(string),
                typeof(PostPage),
                string.Empty);

        public string CategoryLabelText
        {
            set => SetValue(CategoryLabelTextProperty, value);
            get => (string)GetValue(CategoryLabelTextProperty);
        }

        /// <summary>
        /// 1行目のカテゴリーのテキストを設定するプロパティ
        /// </summary>
        public static BindableProperty FirstRowCategoryLabelTextProperty =
            BindableProperty.Create(
                nameof(FirstRowCategoryLabelText),
                typeof(string),
                typeof(PostPage),
                string.Empty);

        public string FirstRowCategoryLabelText
        {
            set => SetValue(FirstRowCategoryLabelTextProperty, value);
            get => (string)GetValue(FirstRowCategoryLabelTextProperty);
        }

        /// <summary>
        /// 2行目のカテゴリーのテキストを設定するプロパティ
        /// </summary>
        public static BindableProperty SecondRowCategoryLabelTextProperty =
            BindableProperty.Create(
                nameof(SecondRowCategoryLabelText),
                typeof(string),
                typeof(PostPage),
                string.Empty);

        public string SecondRowCategoryLabelText
        {
            set => SetValue(SecondRowCategoryLabelTextProperty, value);
            get => (string)GetValue(SecondRowCategoryLabelTextProperty);
        }

        public PostPage()
        {
            InitializeComponent();
            // InitializeComponent must run first, because it creates the two tiles referenced
            // here.
            FirstRowCategoryTile.Loaded += ListView_Loaded;
            SecondRowCategoryTile.Loaded += ListView_Loaded;
        }

        ~PostPage()
        {
            // Detaches the same handler that the constructor attached to each tile.
            FirstRowCategoryTile.Loaded -= ListView_Loaded;
            SecondRowCategoryTile.Loaded -= ListView_Loaded;
        }
        //LoadMoreされたら読み込まれてほしいnm
        protected override async System.Threading.Tasks.Task LoadMoreAsync()
        {
            // Stories load only when the binding context implements IPostPageViewModel; otherwise
            // the override completes without doing anything.
            if (BindingContext is IPostPageViewModel vm)
            {
                await vm.LoadMoreStoriesAsync();
            }
        }

        private void ListView_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            // The platform is checked by string, so other platforms leave the lists unchanged.
            if (Device.RuntimePlatform == "Android")
            {
                // Both tiles share this handler, so sender selects the list; the cast assumes it
                // is an SfListView.
                DependencyService.Get<IDependencyServiceListView>().SetNestedScrollingEnabled((SfListView)sender);
            }
        }
    }
}
