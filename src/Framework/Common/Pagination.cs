/*
 * Holds one page of items plus the record count across all pages.
 */
namespace GALREVAN.Framework.Common;

public class Pagination<T>
{
    public int TotalRecords { get; set; }
    public IEnumerable<T> Content { get; set; }
}
