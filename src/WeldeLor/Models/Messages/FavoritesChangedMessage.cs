/*
 * Message reporting an item's favorite state and whether a change is pending, with its content
 * type, id and a sender string.
 */
using System;
using Common.Enumerators.User;

namespace WeldeLor.Models.Messages
{
    public class FavoritesChangedMessage
    {
        public Boolean IsFavorite { get; set; }

        public Boolean IsFavoriteChangeInProgress { get; set; }

        public EContentType ContentType { get; set; }

        public Guid ItemId { get; set; }

        public String Sender { get; set; }
    }
}
