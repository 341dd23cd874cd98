/*
 * One leaderboard row: player name, score, the container and colour modes the score was made in,
 * and whether the row belongs to the local player. The two modes travel with a score as extra
 * data, packed into an array whose slots are named by EXTRA.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Quadavik;

namespace Quadavik.LeaderboardSystem
{
    public struct LeaderData
    {
        public string name;
        public int score;
        public CONTAINERMODE con;
        public COLORMODE color;
        public bool isMine;

        public enum EXTRA
        {
            Container, Color, Count
        }

        public LeaderData(string name, int score, CONTAINERMODE con, COLORMODE color, bool isMine)
        {
            this.name = name;
            this.score = score;
            this.con = con;
            this.color = color;
            this.isMine = isMine;
        }

        /// <summary>
        /// Row for uploading the local score; the modes come from the current game data and the
        /// name stays empty.
        /// </summary>
        public LeaderData(int _score)
        {
            name = string.Empty;
            score = _score;
            con = GameData.GetInstance.containerMode;
            color = GameData.GetInstance.colorMode;
            isMine = false;
        }

        /// <summary>
        /// Length of the extra-data array, which is 2 (Container and Color).
        /// </summary>
        public int customCount { get { return (int)EXTRA.Count; } }

        public byte[] CustomData_Byte()
        {
            byte[] data = new byte[(int)EXTRA.Count];
            data[(int)EXTRA.Container] = (byte)con;
            data[(int)EXTRA.Color] = (byte)color;

            return data;
        }

        public int[] CustomData_int()
        {
            int[] data = new int[(int)EXTRA.Count];
            data[(int)EXTRA.Container] = (int)con;
            data[(int)EXTRA.Color] = (int)color;

            return data;
        }
    }
}
