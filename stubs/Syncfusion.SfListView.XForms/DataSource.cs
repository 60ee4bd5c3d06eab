// Stand-in for Syncfusion.DataSource (shipped with SfListView): named by a using in src/; a sort key kept for a list.
namespace Syncfusion.DataSource
{
    public class SortDescriptor
    {
        public string PropertyName { get; set; }
    }
}
