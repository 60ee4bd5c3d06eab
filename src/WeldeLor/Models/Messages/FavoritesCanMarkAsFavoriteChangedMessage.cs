/*
 * Message carrying whether marking an item as favorite is currently allowed.
 */
using System;

namespace WeldeLor.Models.Messages
{
    public class FavoritesCanMarkAsFavoriteChangedMessage
    {
        public Boolean CanMarkAsFavorite { get; set; }
    }
}
