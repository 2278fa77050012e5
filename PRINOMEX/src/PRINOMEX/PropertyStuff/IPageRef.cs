/*
 * Identifies a device page by its owning chip's Guid and its page number.
 */
namespace PRINOMEX.PropertyStuff
{
    public interface IPageRef
    {
        System.Guid ChipId { get; }
        int PageNum { get; }

    }
}
