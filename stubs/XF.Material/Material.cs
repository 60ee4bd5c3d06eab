// Stand-in for XF.Material's Material.Init: remembers the application it was started for.
using Xamarin.Forms;

namespace XF.Material.Forms
{
    public static class Material
    {
        public static Application Application { get; private set; }

        public static void Init(Application app)
        {
            Application = app;
        }
    }
}
