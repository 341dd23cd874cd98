using Steamworks;

namespace Quadavik.Achievement.Steam_
{
    /// <summary>
    /// Steam back end: unlocks go to Steam's user stats when networking.
    /// </summary>
    public class AchieveOfSteam : Achievement
    {
        protected override void UnlockToServer(string key)
        {
            if (!isNetworking) return;

            SteamUserStats.SetAchievement(key);
            SteamUserStats.StoreStats();
        }

        /// <summary>
        /// Takes over the unlocks Steam has, then sends the ones only the save has.
        /// </summary>
        protected override void SyncToServer()
        {
            if (!isNetworking) return;

            for (KEY_ACHIEVEMENT key = KEY_ACHIEVEMENT.CargoOperator; key < KEY_ACHIEVEMENT.TOTAL; key++)
            {
                bool achieved;
                if (!SteamUserStats.GetAchievement(key.ToString(), out achieved)) continue;

                if (achieved && !IsUnlocked(key.ToString()))
                {
                    Unlock(key.ToString());
                }
                else if (!achieved && IsUnlocked(key.ToString()))
                {
                    SteamUserStats.SetAchievement(key.ToString());
                }
            }
            SteamUserStats.StoreStats();
        }
    }
}
