/*
 * Sends achievement unlocks to the Oculus platform and reconciles them with the local record,
 * doing nothing unless isNetworking is set. Sync fetches every achievement's progress
 * asynchronously. In the callback, each unlocked achievement whose name KEY_ACHIEVEMENT defines is
 * recorded locally if missing. Then each locally unlocked key that the platform did not report is
 * sent with UnlockToServer.
 */
using System;
using System.Collections.Generic;

namespace Quadavik.Achievement.Oculus_
{
    /// <summary>
    /// Oculus back end: unlocks go to the Oculus platform when networking.
    /// </summary>
    public class AchieveOfOculus : Achievement
    {
        protected override void UnlockToServer(string key)
        {
            if (!isNetworking) return;

            Oculus.Platform.Achievements.Unlock(key);
        }

        /// <summary>
        /// Takes over the unlocks the platform has, then sends the ones only the save has.
        /// </summary>
        protected override void SyncToServer()
        {
            if (!isNetworking) return;

            Oculus.Platform.Achievements.GetAllProgress().OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.AchievementProgressList> msg)
            {
                if (msg.IsError)
                {
                    UnityEngine.Debug.Log("[AchieveOfOculus] Sync failed");
                    return;
                }

                List<string> onServer = new List<string>();
                foreach (Oculus.Platform.Models.AchievementProgress p in msg.Data)
                {
                    // Names that the enum does not define are skipped, so an achievement known
                    // only to the platform never reaches IsUnlocked or Unlock.
                    if (!p.IsUnlocked || !Enum.IsDefined(typeof(KEY_ACHIEVEMENT), p.Name)) continue;
                    onServer.Add(p.Name);
                    if (!IsUnlocked(p.Name))
                    {
                        Unlock(p.Name);
                    }
                }

                // Runs only after the whole list is read, so a key just taken over from the
                // platform is already in onServer and is not sent back.
                for (KEY_ACHIEVEMENT key = KEY_ACHIEVEMENT.CargoOperator; key < KEY_ACHIEVEMENT.TOTAL; key++)
                {
                    if (IsUnlocked(key) && !onServer.Contains(key.ToString()))
                    {
                        UnlockToServer(key.ToString());
                    }
                }
            });
        }
    }
}
