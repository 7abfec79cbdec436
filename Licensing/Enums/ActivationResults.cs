/*
 * Lists numbered outcomes of license activation and deactivation, with aliases that reuse existing
 * values instead of adding new codes.
 */
namespace Licensing.Enums
{
    public enum ActivationResults
    {
        ActivationOk = 1,
        CanotActivatedMoreTerminals = 2,
        LicenseNotExist = 3,
        LicenseExpired = 4,
        ActivationErrorProcess = 5,
        NeedsUpdateProductVersion= 6,
        DeactivationOk = 7,
        WrongProduct = 8,
        CantRevokeTrialLicense= 9,
        ExpiredActivationCode = 10,
        StartingTrialPeriod = 11,

        // Names the dialogs use for the results above.
        Activated = ActivationOk,
        /// <summary>
        /// Each alias equals its target, so a switch cannot list both as separate cases, and
        /// ToString may return either name.
        /// </summary>
        NotActivatedIncompatibleProductId = WrongProduct,
        NotActivatedExpiredActivationCode = LicenseExpired,
        LimitReached = CanotActivatedMoreTerminals
    }
}
