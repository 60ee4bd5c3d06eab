/*
 * View-model copy of the four IPostCategoryModel members, declared again rather than inherited.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.ViewModels.General
{
    [Preserve(AllMembers = true)]
    public interface IPostCategoryViewModel
    {
        public Guid ItemId { get; set; }

        public string Name { get; set; }

        public string Slug { get; set; }

        public string Media { get; set; }
    }
}
