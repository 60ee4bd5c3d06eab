/*
 * A vertical stack that shows one generated view per item. The three bindable properties forward
 * their values through BindableLayout to an inner ContentLayout, which holds the item views. The
 * outer stack holds only that child.
 */
using WeldeLor.Interfaces;
using Plugin.FirebasePushNotification;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace WeldeLor.Controls
{
    [Preserve(AllMembers = true)]
    public class ItemsControl : StackLayout
    {
        public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.Create(nameof(ItemTemplateSelector), typeof(DataTemplateSelector), typeof(ItemsControl), null, BindingMode.OneWay, null, null, OnItemTemplateSelectorPropertyChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsControl), null, BindingMode.OneWay, null, null, OnItemTemplatePropertyChanged);

        /// <summary>
        /// Only this callback fills the propertyChanged slot of Create. The two template properties
        /// pass theirs in the propertyChanging slot.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<object>), typeof(ItemsControl), null, BindingMode.OneWay, null, OnItemsSourceChanged);

        public DataTemplateSelector ItemTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty);
            set => SetValue(ItemTemplateSelectorProperty, value);
        }


        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public IEnumerable<object> ItemsSource
        {
            get => (IEnumerable<object>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
        /// <summary>
        /// This inner layout is the one BindableLayout fills with item views.
        /// </summary>
        protected StackLayout ContentLayout { get; set; }

        public ItemsControl()
        {
            // It is created here so that every callback has an inner layout to forward to.
            ContentLayout = new StackLayout();
            Children.Add(ContentLayout);
        }

        private static void OnItemTemplateSelectorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null or mistyped value fails this test, leaving the inner layout's previous
            // selector in place.
            if (bindable is ItemsControl itemsControl && newValue is DataTemplateSelector selector)
            {
                itemsControl.ItemTemplateSelector = selector;
                BindableLayout.SetItemTemplateSelector(itemsControl.ContentLayout, itemsControl.ItemTemplateSelector);
            }
        }

        private static void OnItemTemplatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value fails this test, so the inner layout keeps the previous template.
            if (bindable is ItemsControl itemsControl && newValue is DataTemplate dataTemplate)
            {
                itemsControl.ItemTemplate = dataTemplate;
                BindableLayout.SetItemTemplate(itemsControl.ContentLayout, dataTemplate);
            }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Setting ItemsSource to null fails this test, so the previously shown items stay on
            // screen.
            if (bindable is ItemsControl itemsControl && newValue is IEnumerable<object> items)
            {
                itemsControl.ItemsSource = items;
                // BindableLayout builds one child per item in ContentLayout, using the template or
                // selector already forwarded to it.
                BindableLayout.SetItemsSource(itemsControl.ContentLayout, itemsControl.ItemsSource);
            }
        }
    }
}
