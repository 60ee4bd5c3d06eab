/*
 * Shows a discount for each card level as a grid of five equal columns and three rows: discount
 * text on top, level name in the middle and a thin colored bar at the bottom. Two bindable
 * properties feed it, and a change to either one runs UpdateView. UpdateView throws away the whole
 * grid and builds it again from both dictionaries. A level's column is its enum offset from
 * CardLevel.Basic.
 */
using System.Collections.Generic;
using Common.Enumerators.Galbeno;
using Common.ViewModels.Clubcard;
using WeldeLor.Controls;
using WeldeLor.Helpers;
using WeldeLor.Resources.Dictionaries;
using Xamarin.Forms;

namespace WeldeLor.Views.Clubcard
{
    public class ClubcardDiscountView : ContentView
    {
        /// <summary>
        /// The keys decide which columns get filled. Each value, null included, goes to
        /// ClubcardHelper.GetDiscountText, and any new value rebuilds the grid.
        /// </summary>
        public static readonly BindableProperty DiscountByLevelProperty =
            BindableProperty.Create(nameof(DiscountByLevel),typeof(Dictionary<CardLevel, double?>),
                typeof(ClubcardDiscountView),propertyChanged: OnDiscountByLevelChanged);

        public Dictionary<CardLevel, double?> DiscountByLevel
        {
            get => (Dictionary<CardLevel, double?>)GetValue(DiscountByLevelProperty);
            set => SetValue(DiscountByLevelProperty,value);
        }

        /// <summary>
        /// The static callback only finds its instance through the cast. If the bindable object is
        /// not a ClubcardDiscountView, nothing happens.
        /// </summary>
        private static void OnDiscountByLevelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as ClubcardDiscountView;
            view?.UpdateView();
            
        }
        
        /// <summary>
        /// An optional lookup that gives each level a name and a hex color. When a level has no
        /// entry, its column shows "N/A" and a black bar.
        /// </summary>
        public static readonly BindableProperty LevelInfoByLevelProperty =
            BindableProperty.Create(nameof(LevelInfoByLevel),typeof(Dictionary<CardLevel, ClubcardLevelViewModel>),
                typeof(ClubcardDiscountView),propertyChanged: OnLevelInfoByLevelChanged);

        public Dictionary<CardLevel, ClubcardLevelViewModel> LevelInfoByLevel
        {
            get => (Dictionary<CardLevel, ClubcardLevelViewModel>)GetValue(LevelInfoByLevelProperty);
            set => SetValue(LevelInfoByLevelProperty,value);
        }
        
        private static void OnLevelInfoByLevelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as ClubcardDiscountView;
            view?.UpdateView();
        }
        
        /// <summary>
        /// Resources must be added before any labels are built, because AddViewsToGrid looks up the
        /// label style by key in this view's Resources.
        /// </summary>
        public ClubcardDiscountView()
        {
            LoadResources();
            
            // Initial Grid Structure
            Content = CreateGrid();
        }

        private void LoadResources()
        {
            Resources.Add(new BaseDictionary());
            Resources.Add(new LabelStyles());
            Resources.Add(new NewsDictionary());
        }

        /// <summary>
        /// Row heights are fixed at 12, 6 and 2 to match the discount label, the level label and
        /// the indicator bar. The five star columns assume the level offsets from CardLevel.Basic
        /// run from 0 to 4.
        /// </summary>
        private Grid CreateGrid()
        {
            var grid = new Grid();
            // Row Definitions
            grid.RowDefinitions.Add(new RowDefinition{Height = 12});
            grid.RowDefinitions.Add(new RowDefinition{Height = 6});
            grid.RowDefinitions.Add(new RowDefinition{Height = 2});
            
            // Column Definitions
            grid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)});
            grid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)});
            grid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)});
            grid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)});
            grid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)});
            
            return grid;
        }

        /// <summary>
        /// A fresh empty grid replaces Content every time, so children left over from earlier
        /// values are dropped. If DiscountByLevel is null or empty the grid stays empty, even when
        /// LevelInfoByLevel is set.
        /// </summary>
        private void UpdateView()
        {
            Content = CreateGrid();
            if (DiscountByLevel != null && DiscountByLevel.Count > 0)
            {
                AddViewsToGrid();
            }
        }
 
        /// <summary>
        /// Only the keys of DiscountByLevel are read, so a level that appears only in
        /// LevelInfoByLevel gets no column.
        /// </summary>
        private void AddViewsToGrid()
        {
            foreach (CardLevel cardLevel in DiscountByLevel.Keys)
            {
                // The key comes from the dictionary itself, so this returns the stored value, and
                // that value may be a null discount.
                var discount = DiscountByLevel.GetValueOrDefault(cardLevel);
                var levelInfo = LevelInfoByLevel?.GetValueOrDefault(cardLevel);

                // levelInfo.Color must be a hex color string for Color.FromHex.
                var color = levelInfo != null ? Color.FromHex(levelInfo.Color) : Color.Black;
                var levelText = levelInfo != null ? levelInfo.Name : "N/A";

                var discountLabel = new FixedFontSizeLabel
                {
                    Text = ClubcardHelper.GetDiscountText(discount),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    FontSize = 12,
                    Style = (Style) Resources["Style.Label.Sub"],
                    FontFamily = ResourceHelper.GetFontFamily("Oxygen-Bold"),
                    TextColor = (Color) Application.Current.Resources["Gray-700"]
                };

                var levelLabel = new FixedFontSizeLabel
                {
                    Text = levelText,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 6,
                    Style = (Style) Resources["Style.Label.Sub"],
                    FontFamily = ResourceHelper.GetFontFamily("Oxygen-Bold"),
                    TextColor = (Color) Application.Current.Resources["Gray-700"]
                };

                var indicator = new Grid
                {
                    BackgroundColor = color,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // The enum offset picks the column. A level whose value is two above Basic lands
                // in column 2, with its three views stacked in rows 0, 1 and 2.
                var levelColumn = (int) cardLevel - (int)CardLevel.Basic;
                
                ((Grid) Content).Children.Add(discountLabel,levelColumn,0);
                ((Grid) Content).Children.Add(levelLabel,levelColumn,1);
                ((Grid) Content).Children.Add(indicator,levelColumn,2);
            }
        }
    }
}
