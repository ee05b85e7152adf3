/*
 * Gathers the string identifiers for a set of achievements and one leaderboard as public
 * constants, so other code refers to each by field name instead of repeating the literal text.
 */
using UnityEngine;

namespace Scripts
{
    /// <summary>
    /// Being static, the class cannot be instantiated and serves only as a namespace for these
    /// constants.
    /// </summary>
    public static class GPGSIds
    {
        /// <summary>
        /// C# inlines const values into each call site at compile time, so code using a field must
        /// be recompiled to see a changed value.
        /// </summary>
        public const string
        achievement_5x5_master = "ACHIEVEMENT_5X5_MASTER_ID",
             leaderboard_energy = "LEADERBOARD_ENERGY_ID",
          achievement_hardy_finger = "ACHIEVEMENT_HARDY_FINGER_ID",
     achievement_7x7_invisible_master = "ACHIEVEMENT_7X7_INVISIBLE_MASTER_ID",
     achievement_5x5_invisible_master = "ACHIEVEMENT_5X5_INVISIBLE_MASTER_ID",
          achievement_not_so_easy = "ACHIEVEMENT_NOT_SO_EASY_ID",
              achievement_professional = "ACHIEVEMENT_PROFESSIONAL_ID",
                 achievement_purposeful = "ACHIEVEMENT_PURPOSEFUL_ID",
                     achievement_fan = "ACHIEVEMENT_FAN_ID",
                        achievement_beginner = "ACHIEVEMENT_BEGINNER_ID",
                             achievement_expert = "ACHIEVEMENT_EXPERT_ID",
                                achievement_amateur = "ACHIEVEMENT_AMATEUR_ID",
                         achievement_steel_finger = "ACHIEVEMENT_STEEL_FINGER_ID",
                           achievement_rich_man = "ACHIEVEMENT_RICH_MAN_ID",
                  achievement_9x9_invisible_master = "ACHIEVEMENT_9X9_INVISIBLE_MASTER_ID",
                     achievement_9x9_master = "ACHIEVEMENT_9X9_MASTER_ID",
                        achievement_7x7_master = "ACHIEVEMENT_7X7_MASTER_ID",
                           achievement_adept = "ACHIEVEMENT_ADEPT_ID";
    }}
