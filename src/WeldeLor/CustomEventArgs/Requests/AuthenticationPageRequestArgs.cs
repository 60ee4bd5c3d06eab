/*
 * Event arguments carrying a requested authentication page as an integer, set at construction and
 * writable afterwards.
 */
using System;
using System.Reactive;

namespace WeldeLor.CustomEventArgs.Requests
{
    public class AuthenticationPageRequestArgs : EventArgs
    {
        public AuthenticationPageRequestArgs(int requestedPage)
        {
            RequestedPage = requestedPage;
        }

        public int RequestedPage { get; set; }
    }
}
