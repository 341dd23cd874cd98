using System.Collections.Generic;

namespace Quadavik.SaveSystem
{
    /// <summary>
    /// The saved options by key: BGM and SE volume and the language index.
    /// </summary>
    public class SystemData
    {
        public enum DATATYPE
        {
            Option,
        }

        public enum OPTION
        {
            BGM,
            SE,
            Languages,
        }

        public Dictionary<string, string> values = new Dictionary<string, string>();

        public static string Key(DATATYPE type, OPTION option)
        {
            return string.Format("{0}_{1}", type, option);
        }

        /// <summary>
        /// Value of an option never saved: full volumes, the first language (English).
        /// </summary>
        public static string Default(OPTION option)
        {
            return (option == OPTION.Languages) ? "0" : "1";
        }
    }
}
