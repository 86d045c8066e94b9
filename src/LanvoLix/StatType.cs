/*
 * Names the kinds of statistic tracked: rates, reaction times, money, data and specific failure
 * types.
 */
namespace LanvoLix {
    public enum StatType {
        /// <summary>
        /// Values count up from zero in declaration order, so inserting or reordering members
        /// changes their integers.
        /// </summary>
        SuccesRate,
        FailureRate,
        Ratio,
        AvgReaction,
        SuccesReaction,
        FailReaction,
        MoneyEarned,
        MoneySpent,
        DataDownloaded,
        DataSold,
        VisualFailure,
        LiterateFailure,
        FlippedControlsFailure,
        FlippedCameraFailure,
    }
}
