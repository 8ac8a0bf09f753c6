/*
 * Short-backed category kinds, taken by IXvdsModule.GetCategories and CreateCategory.
 */
namespace Dorvodor.Xvds
{
    public enum XvdsCategoryType : short
    {
        None = 0,
        DataList = 1,
        Programmable = 2,
        Tests = 3,
        PrivateDataList = 4
    }
}
