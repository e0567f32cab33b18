/*
 * Outcome of showing a rewarded ad; StoreCtrl grants a bomb only on Finished.
 */
namespace GameEngine
{
    public enum RewardedResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2,
    }
}
