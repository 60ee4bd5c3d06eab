/*
 * Discount states with explicit values; Disabled is -1, so the zero default is Available.
 */
namespace Common.Enumerators.Clubcard
{
    public enum SpecialDiscountStatus
    {
        Disabled = -1,

        Available = 0,

        NotAvailable = 1,

        AlreadyInUse = 2
    }
}
