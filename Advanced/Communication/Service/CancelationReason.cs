/*
 * Why a session ended. The default, NONE, counts as completing without a problem.
 */
namespace Advanced.Communication.Service
{
    public enum CancelationReason
    {
        NONE,
        USER_CANCELLED,
        MESSAGE_NOT_RECOGNISED,
        INCOMPATIBLE,
        FAILED,
        LOST,
    }
}
