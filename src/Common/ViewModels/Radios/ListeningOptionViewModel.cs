/*
 * Describes one way to listen to a radio: the radio it belongs to, the stream's format, type and
 * quality, and the URI to play. Every property is mapped to JSON and raises a change notification
 * only when its value changes.
 */
using Common.Enumerators.Settings;
using Common.Interfaces.ViewModels.Radios;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.Radios
{
    [Preserve(AllMembers = true)]
    public class ListeningOptionViewModel : ReactiveObject, IListeningOptionViewModel
    {
        private Guid id;
        private Guid radioId;
        private EStreamFormat streamFormat;
        private EStreamType streamType;
        private EStreamQuality quality;
        private string uri;

        [JsonProperty]
        public Guid Id
        {
            get => id;
            set => this.RaiseAndSetIfChanged(ref id, value);
        }

        /// <summary>
        /// Links this option to its radio by Guid; nothing here checks that the radio exists.
        /// </summary>
        [JsonProperty]
        public Guid RadioId
        {
            get => radioId;
            set => this.RaiseAndSetIfChanged(ref radioId, value);
        }

        [JsonProperty]
        public EStreamFormat StreamFormat
        {
            get => streamFormat;
            set => this.RaiseAndSetIfChanged(ref streamFormat, value);
        }

        [JsonProperty]
        public EStreamType StreamType
        {
            get => streamType;
            set => this.RaiseAndSetIfChanged(ref streamType, value);
        }

        [JsonProperty]
        public EStreamQuality Quality
        {
            get => quality;
            set => this.RaiseAndSetIfChanged(ref quality, value);
        }

        [JsonProperty]
        public string Uri
        {
            get => uri;
            set => this.RaiseAndSetIfChanged(ref uri, value);
        }

        public override string ToString()
        {
            // Id is left out of the text. The output is the radio id, the three enum names and the
            // URI, separated by single spaces, so two options that differ only in Id print the
            // same.
            return string.Format("{0} {1} {2} {3} {4}", RadioId, StreamFormat, StreamType, Quality, Uri);
        }
    }
}
