using System.Collections.Generic;

namespace Quadavik.SaveSystem
{
    /// <summary>
    /// The player's saved values by key: best score, drop count and unlock per mode, achievement
    /// progress and unlocks, and the modes opened so far.
    /// </summary>
    public class UserData
    {
        public enum DATATYPE
        {
            BestScore,
            DropCount,
            Unlock,
        }

        public enum PROGRESS
        {
            Lucky,
            Mediator,
            CountBlind,
            MaxHeight,
            CountNor,
            CountExp,
            CountRub,
            MinTime,
            MaxTime,
            GameOver,
            NoItem,
            CountDown,
        }

        public Dictionary<string, string> values = new Dictionary<string, string>();

        public static string Key(DATATYPE type, GAMEMODE mode, CONTAINERMODE con, COLORMODE color, bool isHandMode)
        {
            return string.Format("{0}_{1}_{2}_{3}_{4}", type, isHandMode ? "Hand" : "Pad", mode, con, color);
        }

        public static string Key(PROGRESS progress)
        {
            return "Progress_" + progress;
        }

        public static string Key(Achievement.KEY_ACHIEVEMENT key)
        {
            return "Achievement_" + key;
        }

        public static string Key(GAMEMODE mode)
        {
            return "Checker_" + mode;
        }

        /// <summary>
        /// Value of a key never saved: every mode is locked (1) except arcade basic with three
        /// colours and the arcade tutorial; everything else starts at 0.
        /// </summary>
        public static string Default(DATATYPE type, GAMEMODE mode, CONTAINERMODE con, COLORMODE color)
        {
            if (type == DATATYPE.Unlock)
            {
                bool isOpen = mode == GAMEMODE.ARCADE &&
                    (con == CONTAINERMODE.BASIC && color == COLORMODE.COLOR3 ||
                     con == CONTAINERMODE.TUTORIAL && color == COLORMODE.TUTORIAL);
                return isOpen ? "0" : "1";
            }
            return "0";
        }
    }
}
