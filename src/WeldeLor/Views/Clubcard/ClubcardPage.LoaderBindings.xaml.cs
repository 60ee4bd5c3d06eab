/*
 * Binds two list views and two combo boxes to properties reached through Loader.Result on each
 * control's binding context, so their contents follow whatever that result object exposes.
 */
using Xamarin.Forms;

namespace WeldeLor.Views.Clubcard {
    public partial class ClubcardPage : ReactiveUI.XamForms.ReactiveContentView<WeldeLor.ViewModels.Clubcard.ClubcardPageViewModel> {

        /// <summary>
        /// Static, so it touches only the controls passed in; each path resolves against that
        /// control's own BindingContext, not against this page.
        /// </summary>
        private static void ApplyLoaderBindings(
            Syncfusion.ListView.XForms.SfListView specialDiscountsList,
            Syncfusion.ListView.XForms.SfListView partnersList,
            Syncfusion.XForms.ComboBox.SfComboBox cityComboBox,
            Syncfusion.XForms.ComboBox.SfComboBox categoryComboBox) {
            // The path is a string resolved at runtime, so renaming a property on the result
            // object breaks this binding without a compile error.
            specialDiscountsList.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "Loader.Result.GeneralSpecialDiscounts");

            partnersList.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "Loader.Result.PartnerItems");

            cityComboBox.SetBinding(Syncfusion.XForms.ComboBox.SfComboBox.DataSourceProperty, "Loader.Result.PartnerCities");
            // No binding mode is given, so the SelectedItem property's default mode decides
            // whether a user's choice is written back.
            cityComboBox.SetBinding(Syncfusion.XForms.ComboBox.SfComboBox.SelectedItemProperty, "Loader.Result.SelectedPartnerCity");

            // Same pattern as the city box: one binding for the list of choices, one for the
            // chosen item.
            categoryComboBox.SetBinding(Syncfusion.XForms.ComboBox.SfComboBox.DataSourceProperty, "Loader.Result.PartnerCategories");
            categoryComboBox.SetBinding(Syncfusion.XForms.ComboBox.SfComboBox.SelectedItemProperty, "Loader.Result.SelectedPartnerCategory");
        }
    }
}
