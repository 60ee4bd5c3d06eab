/*
 * Holds one club card partner as a bindable model read from JSON, raising a change notification
 * for each stored field. AddressContent formats Address into a single line through
 * GetAddressContent, which skips blank parts and a country of "Hungary".
 */
namespace WeldeLor.ViewModels.Clubcard
{
    using Common.Interfaces.ViewModels.Clubcard;
    using Common.Models.General;
    using Common.Enumerators.Galbeno;
    using Common.ViewModels.Clubcard;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using FFImageLoading;
    using Newtonsoft.Json;
    using ReactiveUI;

    /// <summary>
    /// Preserve keeps all members for the linker, so JSON and bindings can still reach them.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ClubcardPartnerViewModel : ReactiveViewModelBase, IClubcardPartnerViewModel
    {
        #region Private Fields

        private Guid id;
        private string name;
        private string media;
        private string description;
        private ClubcardPartnerAddressModel address;
        /// <summary>
        /// Discount for each card level; a level may map to null.
        /// </summary>
        private Dictionary<CardLevel, double?> discountByLevel;

        #endregion

        #region Public Properties

        [JsonProperty]
        public Guid Id
        {
            get => this.id;
            set => this.RaiseAndSetIfChanged(ref this.id, value);
        }

        [JsonProperty]
        public string Name
        {
            get => this.name;
            set => this.RaiseAndSetIfChanged(ref this.name, value);
        }

        /// <summary>
        /// A null Media is skipped when reading or writing JSON, so an absent value leaves the
        /// current one in place.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Media
        {
            get => this.media;
            set => this.RaiseAndSetIfChanged(ref this.media, value);
        }

        [JsonProperty]
        public string Description
        {
            get => this.description;
            set => this.RaiseAndSetIfChanged(ref this.description, value);
        }

        [JsonProperty]
        public ClubcardPartnerAddressModel Address
        {
            get => this.address;
            set => this.RaiseAndSetIfChanged(ref this.address, value);
        }

        /// <summary>
        /// Computed from Address on every read.
        /// </summary>
        public string AddressContent => this.GetAddressContent(this.Address);

        [JsonProperty]
        public Dictionary<CardLevel, double?> DiscountByLevel
        {
            get => this.discountByLevel;
            set => this.RaiseAndSetIfChanged(ref this.discountByLevel, value);
        }

        #endregion Public Properties

        /// <summary>
        /// Parts are joined in the order country, postal code, city, address. For example,
        /// "Austria", "1010", "Vienna" and "Main St 1" give "Austria 1010 Vienna, Main St 1", while
        /// a city alone gives "Vienna," because Trim removes only the trailing space.
        /// </summary>
        public string GetAddressContent(ClubcardPartnerAddressModel address)
        {
            if (address == null)
            {
                return string.Empty;
            }

            StringBuilder stringBuilder = new StringBuilder();

            // A blank country is left out, and so is "Hungary".
            if (!string.IsNullOrWhiteSpace(address.Country) && address.Country != "Hungary")
            {
                stringBuilder.Append(address.Country + " ");
            }

            if (!string.IsNullOrWhiteSpace(address.PostalCode))
            {
                stringBuilder.Append(address.PostalCode + " ");
            }

            if (!string.IsNullOrWhiteSpace(address.City))
            {
                stringBuilder.Append(address.City + ", ");
            }

            if (!string.IsNullOrWhiteSpace(address.Address))
            {
                stringBuilder.Append(address.Address + " ");
            }

            return stringBuilder.ToString().Trim();
        }
    }
}
