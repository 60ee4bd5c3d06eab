/*
 * Works out whether a poll entry should appear in navigation, and with which name and icon. The
 * constructor resolves the poll REST service and starts InitializeAsync without awaiting it. A
 * continuation reports any failure to App Center Crashes and does not rethrow. InitializeAsync
 * sets IsAvailable from whether the service returned an item. Name and icon fall back to defaults
 * when the item or its fields are missing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.ViewModels.Poll;
using Microsoft.AppCenter.Crashes;
using WeldeLor.Interfaces.Services.REST;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Svg;

namespace WeldeLor.ViewModels.General
{
    public class PollNavigationMenuViewModel : Common.Models.General.ReactiveViewModelBase
    {
        private IPollRESTService pollRESTService;

        private bool isAvailable;
        public bool IsAvailable
        {
            get => this.isAvailable;
            set => this.RaiseAndSetIfChanged(ref this.isAvailable, value);
        }

        private string name;
        public string Name
        {
            get => this.name;
            set => this.RaiseAndSetIfChanged(ref this.name, value);
        }

        private ImageSource iconSource;
        public ImageSource IconSource
        {
            get => this.iconSource;
            set => this.RaiseAndSetIfChanged(ref this.iconSource, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PollNavigationMenuViewModel"/> class.
        /// </summary>
        public PollNavigationMenuViewModel()
        {
            this.pollRESTService = ViewModelLocator.ResolveService<IPollRESTService>();

            // The continuation runs on both success and failure but reports only a faulted task,
            // tagged with two fixed key/value pairs. After a failure the properties keep their
            // defaults: IsAvailable false, and Name and IconSource null.
            this.InitializeAsync().ContinueWith((p) =>
            {
                if (p.Exception != null)
                {
                    Crashes.TrackError(p.Exception, new Dictionary<string, string>
                    {
                        { "Message", "There was a problem when trying to initialize data." },
                        { "PollNavigationMenuViewModel", "InitializeAsync" }
                    });
                }
            }).ConfigureAwait(false);
        }

        public async Task InitializeAsync()
        {
            var pollNavigationItem = await this.pollRESTService.GetPollNavigationItemAsync(new Common.Models.Requests.PollRequest());

            // A null result still fills in the visible fields. For example, the service returns
            // null: IsAvailable becomes false, Name becomes Language.Current.NavigationPoll, and
            // the icon becomes "Research.svg".
            this.IsAvailable = pollNavigationItem != null;
            this.Name = pollNavigationItem?.NavigationName ?? Common.Constants.Language.Current.NavigationPoll;

            // The null-conditional also covers a null item, so both "no item" and "item without
            // icon" use the bundled Research.svg.
            if (pollNavigationItem?.NavigationIcon == null)
            {
                this.IconSource = SvgImageSource.FromSvg("Research.svg", default(Color));
            }
            else if (pollNavigationItem?.NavigationIcon != null)
            {
                // The icon value from the service is passed straight to SvgImageSource.FromSvg as
                // the SVG source.
                this.IconSource = SvgImageSource.FromSvg(pollNavigationItem.NavigationIcon, default(Color));
            }
            else
            {
                this.IconSource = null;
            }
        }
    }
}
