/*
 * Post category data made of a Guid id, name, slug and media, with every member preserved through
 * linking.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.Models
{
    [Preserve(AllMembers = true)]
    public interface IPostCategoryModel
    {
        public Guid ItemId { get; set; }

        public string Name { get; set; }

        public string Slug { get; set; }

        public string Media { get; set; }
    }
}
