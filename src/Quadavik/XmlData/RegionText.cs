/*
 * Holds the localized text for one language, read from XML rows that each have one child element
 * per language, and serves entries by section and offset. The constructor restores the saved
 * language index, then ChangeLanguage copies that language's column into regionText and records
 * where each section starts in markers. NextLanguage steps the index, saves it and reloads.
 * GetText turns a TextType section and an offset into an entry, and the ModeTranslation overloads
 * map game enums to fixed offsets within their sections.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

namespace Quadavik.XmlData
{
    public class RegionText
    {
        /// <summary>
        /// Text of each row for the current language, in row order, up to the first row that lacks
        /// that language, so its index equals the XML row index.
        /// </summary>
        private List<string> regionText;
        /// <summary>
        /// Row index of the first entry of each section, one per "@" row in order; GetText indexes
        /// it by (int)TextType.
        /// </summary>
        private List<int> markers;
        private GameData GD;
        private SaveDataManager save;
        /// <summary>
        /// Languages the player can cycle through; index is a position in this list, and the saved
        /// option stores that position, not the enum value.
        /// </summary>
        public List<LANGUAGE> activation = new List<LANGUAGE>();

        private XmlNodeList xmlNodes;
        private int index;

        public RegionText(XmlNodeList xmlNodes)
        {
            GD = GameData.GetInstance;
            save = SaveDataManager.GetInstance;

            regionText = new List<string>();
            markers = new List<int>();
            // This must run before the saved-index check below, because maxIndex reads the count
            // of activation.
            AddLanguage();

            this.xmlNodes = xmlNodes;
            index = save.GetDataToValue<int>(Quadavik.SaveSystem.SystemData.DATATYPE.Option, Quadavik.SaveSystem.SystemData.OPTION.Languages);

            //언어목록에 추가되어있지 않은데(언어가 삭제되거나 하는 현상) 저장된 인덱스가 맥스를 넘어갈경우 값을 초기화 .
            if (index > maxIndex)
                index = 0;

            ChangeLanguage();
        }

        public LANGUAGE language
        {
            get { return activation[index]; }
        }
        public int currentIndex
        {
            get { return index; }
        }
        public int maxIndex
        {
            get { return activation.Count - 1; }
        }

        void AddLanguage()
        {
            activation.Add(LANGUAGE.English);
            activation.Add(LANGUAGE.German);
            activation.Add(LANGUAGE.French);
            activation.Add(LANGUAGE.Spanish);
            activation.Add(LANGUAGE.Japanese);
            activation.Add(LANGUAGE.Korean);
        }
        /// <summary>
        /// Rebuilds regionText and markers from the current language's element in each row. Reading
        /// stops at the first row without that element, so later rows and their markers are dropped
        /// and the error below is logged.
        /// </summary>
        void ChangeLanguage()
        {
            string languageName = activation[index].ToString();
            regionText.Clear();
            markers.Clear();

            for (int i = 0; i < xmlNodes.Count; i++)
            {
                XmlNode node = xmlNodes.Item(i).SelectSingleNode(languageName);
                if (node == null)
                    break;
                // A row whose text is "@" marks the start of a section. It records the next row's
                // index, so markers[k] + offset points to entry offset of section k.
                if (node.InnerText.Equals("@"))
                    markers.Add(i + 1);
                // The "@" row itself is kept as well, so regionText indexes stay equal to row
                // indexes.
                regionText.Add(node.InnerText);
            }

            if(regionText.Count < xmlNodes.Count)
            {
                Debug.Log(regionText.Count + " : " + xmlNodes.Count);
                Debug.LogError("Check your language sheet. Maybe it's empty. [language : " + languageName + " Line : " + (regionText.Count + 3) +"]");
            }
        }

        /// <summary>
        /// Moves one step left or right in activation without wrapping. At either end it returns
        /// false and neither saves nor reloads; with six languages, index 5 with isLeft false stays
        /// 5.
        /// </summary>
        public bool NextLanguage(bool isLeft)
        {
            bool isNext = false;

            if (isLeft && index > 0)
            {
                index -= 1;
                save.SetData(Quadavik.SaveSystem.SystemData.DATATYPE.Option, Quadavik.SaveSystem.SystemData.OPTION.Languages, index);
                ChangeLanguage();
                isNext = true;
            }
            else if (!isLeft && index < maxIndex)
            {
                index += 1;
                save.SetData(Quadavik.SaveSystem.SystemData.DATATYPE.Option, Quadavik.SaveSystem.SystemData.OPTION.Languages, index);
                ChangeLanguage();
                isNext = true;
            }

            return isNext;
        }

        //key value -> int
        public string GetText(TextType type , int offset)
        {
            // Returns "Empty" when the section has no marker (the exception is swallowed), when
            // the sum is negative, or when the sum runs past the text. Example: markers[k] = 12
            // and offset 3 read regionText[15].
            string text = "Empty";
            int entryIndex = 0;
            try
            {
                entryIndex = markers[(int)type] + offset;
                if (regionText.Count > entryIndex)
                {
                    text = regionText[entryIndex];
                }
                    
            }
            catch
            {
            }

            return text;
        }

        /// <summary>
        /// Each mode maps to a fixed offset in the ContainerMode section; a mode with no case
        /// returns an empty string rather than "Empty".
        /// </summary>
        public string ModeTranslation(CONTAINERMODE value)
        {
            string sReturn = string.Empty;
            switch (value)
            {
                case CONTAINERMODE.TUTORIAL: sReturn = GetText(TextType.ContainerMode, 0); break;
                case CONTAINERMODE.BASIC:  sReturn = GetText(TextType.ContainerMode, 1); break;
                case CONTAINERMODE.EXPLOSIVE:  sReturn = GetText(TextType.ContainerMode, 2); break;
                case CONTAINERMODE.RUBBERY:  sReturn = GetText(TextType.ContainerMode, 3); break;
                case CONTAINERMODE.MIXED:  sReturn = GetText(TextType.ContainerMode, 4); break;
            }
            return sReturn;
        }

        /// <summary>
        /// Offsets follow the order of the sheet's Language section, which differs from
        /// activation's order and also covers languages that activation does not list.
        /// </summary>
        public string ModeTranslation(LANGUAGE value)
        {
            string sReturn = string.Empty;
            switch (value)
            {
                case LANGUAGE.English: sReturn = GetText(TextType.Language, 0); break;
                case LANGUAGE.Korean: sReturn = GetText(TextType.Language, 1); break;
                case LANGUAGE.Japanese: sReturn = GetText(TextType.Language, 2); break;
                case LANGUAGE.French: sReturn = GetText(TextType.Language, 3); break;
                case LANGUAGE.German: sReturn = GetText(TextType.Language, 4); break;
                case LANGUAGE.ChineseSimple: sReturn = GetText(TextType.Language, 5); break;
                case LANGUAGE.ChineseTraditional: sReturn = GetText(TextType.Language, 6); break;
                case LANGUAGE.Russian: sReturn = GetText(TextType.Language, 7); break;
                case LANGUAGE.Spanish: sReturn = GetText(TextType.Language, 8); break;
                case LANGUAGE.Portuguese: sReturn = GetText(TextType.Language, 9); break;
                case LANGUAGE.Dutch: sReturn = GetText(TextType.Language, 10); break;
                case LANGUAGE.Italian: sReturn = GetText(TextType.Language, 11); break;

            }
            return sReturn;
        }

        public string ModeTranslation(GameSystem.ItemType value, bool isExplanation = false)
        {
            string sReturn = string.Empty;
            // This local index hides the field of the same name. NONE gets -1, so it skips the
            // lookup and returns an empty string; HAND and BALL both read entry 7.
            int index = 0;
            switch(value)
            {
                case GameSystem.ItemType.NONE: index = -1; break;
                case GameSystem.ItemType.BLIND: index = 0; break;
                case GameSystem.ItemType.ENLARGE: index = 1; break;
                case GameSystem.ItemType.INVERSE: index = 2; break;
                case GameSystem.ItemType.LIFESAVER: index = 3; break;
                case GameSystem.ItemType.REMOVE: index = 4; break;
                case GameSystem.ItemType.SLOWDOWN: index = 5; break;
                case GameSystem.ItemType.SWITCH: index = 6; break;
                case GameSystem.ItemType.HAND: index = 7; break;
                case GameSystem.ItemType.BALL: index = 7; break;
            }
            if(index >= 0)
            {
                if(isExplanation)
                    sReturn = GetText(TextType.ItemExplanation, index);
                else
                    sReturn = GetText(TextType.Item, index);
            }

            return sReturn;
        }
        public string ModeTranslation(Achievement.KEY_ACHIEVEMENT value, bool isExplanation = false)
        {
            string sReturn = string.Empty;

            // The key's numeric value is used directly as the offset, so entry n of the section
            // belongs to key n.
            int index = (int)value;
            if(index >= 0)
            {
                if(isExplanation)
                    sReturn = GetText(TextType.achieveExplanation, index);
                else
                    sReturn = GetText(TextType.Achievemane, index);
            }

            return sReturn;
        }

    }
}
