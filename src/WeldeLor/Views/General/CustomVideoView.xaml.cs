/*
 * Subclasses the MediaManager VideoView, adding no behavior of its own.
 */
using MediaManager.Forms;

namespace WeldeLor.Views.General
{
    public class CustomVideoView : VideoView
    {
        public CustomVideoView()
        {

        }
    }
}
