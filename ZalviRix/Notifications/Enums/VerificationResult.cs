/*
 * Outcome of a phone verification; each of the three values has an alias.
 */
namespace ZalviRix.Notifications.Enums
{
    public enum VerificationResult
    {
        WithOutResponse,
        Verified,
        Rejected,
        NotYet = WithOutResponse,
        Approve = Verified,
        NotApprove = Rejected
    }
}
