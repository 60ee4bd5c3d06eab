// Stand-in for PanCardView's PanCardView.Controls namespace, which the app names in a using.
namespace PanCardView.Controls
{
    internal static class ControlsNamespace
    {
    }
}
