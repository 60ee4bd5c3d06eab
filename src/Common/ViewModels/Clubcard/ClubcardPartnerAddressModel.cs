/*
 * Holds one partner address with country, postal code, city, street text and latitude/longitude as
 * doubles; Preserve keeps every member from being removed by the Xamarin linker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.Clubcard
{
    [Preserve(AllMembers = true)]
    public class ClubcardPartnerAddressModel
    {
        public string Country { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public double LatitudeCoordinate { get; set; }
        public double LongitudeCoordinate { get; set; }
    }
}
