using UnityEngine;
using Quadavik;
using Quadavik.Achievement.Playstation_;
using Quadavik.LeaderboardSystem;

#if UNITY_PS4
    using UnityEngine.PS4;
    using PlayStation;
#endif

namespace Quadavik.Leaderboards.Playstation
{
    public class LeaderOfPS : LeaderSystem
    {
        protected override void Login()
        {
            AchieveOfPS ach = gameObject.AddComponent<AchieveOfPS>();
            ach.isNetworking = false;


            OnAwake(false);
        }

        protected override void Record(bool isHandMode, int score, bool isTotal = false)
        { 
            isRecording = false;
        }

        protected override void DownloadFromServer(bool isHandMode, bool isRegion, bool isTotal = false)
        {
            isDownloading = false;
        }
    }
}
