/*
 * Two enums of analytics names: Events names the reported events, and EventDataKeys names the data
 * sent with them.
 */
namespace Garnorex.Analytics
{
    /// <summary>
    /// Event and parameter names; the member names are what is sent.
    /// </summary>
    public static class AnalyticsEvents
    {
        public enum Events
        {
            Level_Start,
            Level_End,
            Level_Replay,
            Progress_Info
        }

        /// <summary>
        /// The keys cover star and level progress, upgrade spending by currency, and a level's
        /// customer results and time left.
        /// </summary>
        public enum EventDataKeys
        {
            Goal_Star_Count,
            Completed_Levels,
            Earned_Stars,
            Served_Customers,
            Coins_Item_Upg,
            Diamonds_Item_Upg,
            Coins_Slot_Upg,
            Diamonds_Slot_Upg,
            Item_Upgrades,
            Slot_Upgrades,
            Successful_Customers,
            Failed_Customers,
            Time_Left
        }
    }
}
