/*
 * Validation outcomes numbered 1 to 4, so a default (0) value matches none of them.
 */
namespace ZalviRix.Core.Activation.Enums
{
    public enum ValidationResultEnum
    {
        IsValid = 1,
        NotValid = 2,
        Reactivate = 3,
        Deactivation = 4,
    }
}
