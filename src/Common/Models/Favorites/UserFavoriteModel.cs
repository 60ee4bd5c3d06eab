/*
 * Holds one favorite entry, linking a user id to a content id and its content type.
 */
using System;
using Common.Enumerators.User;

namespace Common.Models.Favorites
{
    public class UserFavoriteModel
    {
        public Guid Id { get; set; }

        public Guid UserId { get; set; }

        public Guid ContentId { get; set; }

        public EContentType ContentType { get; set; }
    }
}
