/*
 * Listening option tied to a radio by RadioId, with its own Id, a stream format and type,
 * EStreamQuality flags and a Uri string.
 */
using Xamarin.Forms.Internals;
using System;
using Common.Enumerators.Settings;

namespace Common.Interfaces.ViewModels.Radios
{
    [Preserve(AllMembers = true)]
    public interface IListeningOptionViewModel
    {
        Guid Id { get; set; }

        Guid RadioId { get; set; }

        EStreamFormat StreamFormat { get; set; }

        EStreamType StreamType { get; set; }

        EStreamQuality Quality { get; set; }

        string Uri { get; set; }
    }
}
