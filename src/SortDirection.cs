/*
 * Maps ASC to > with MAX and DESC to < with MIN when TOP-MAX paging seeks past earlier pages.
 */
namespace Wolf.Pager
{
    public enum SortDirection
    {
        ASC=0,
        DESC=1
    }
}
