using UnityEngine;
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using Quadavik.SaveSystem;
using KEY_ACHIEVEMENT = Quadavik.Achievement.KEY_ACHIEVEMENT;

/// <summary>
/// Keeps the user and system data in memory by key. Save writes both to one file in
/// Application.persistentDataPath ("key=value" lines) and InitSaveData reads it back; keys not
/// in the file give their defaults.
/// </summary>
public class SaveDataManager
{
    const string FILE_NAME = "SaveData.txt";
    const string USER = "User.";
    const string SYSTEM = "System.";

    UserData user = new UserData();
    SystemData system = new SystemData();

    private SaveDataManager() { }
    public static SaveDataManager GetInstance
    {
        get { return Singleton<SaveDataManager>.GetInstance; }
    }

    string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
    }

    /// <summary>
    /// Drops the values in memory and reads the save file again, if there is one.
    /// </summary>
    public void InitSaveData()
    {
        user.values.Clear();
        system.values.Clear();

        if (!File.Exists(FilePath))
        {
            Debug.Log("[SaveDataManager] No save data : " + FilePath);
            return;
        }

        foreach (string line in File.ReadAllLines(FilePath))
        {
            int at = line.IndexOf('=');
            if (at <= 0) continue;
            string key = line.Substring(0, at);
            string value = line.Substring(at + 1);
            if (key.StartsWith(USER))
                user.values[key.Substring(USER.Length)] = value;
            else if (key.StartsWith(SYSTEM))
                system.values[key.Substring(SYSTEM.Length)] = value;
        }
        Debug.Log("[SaveDataManager] Loaded : " + FilePath);
    }

    public void Save()
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> v in user.values)
            lines.Add(USER + v.Key + "=" + v.Value);
        foreach (KeyValuePair<string, string> v in system.values)
            lines.Add(SYSTEM + v.Key + "=" + v.Value);

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(FilePath, lines.ToArray());
        Debug.Log("[SaveDataManager] Saved : " + FilePath);
    }

    #region Get
    public T GetDataToValue<T>(UserData.DATATYPE type, GameData.KindOfGame kind, bool isHandMode)
    {
        return GetDataToValue<T>(type, kind.gameMode, kind.containerMode, kind.colorMode, isHandMode);
    }

    public T GetDataToValue<T>(UserData.DATATYPE type, GAMEMODE mode, CONTAINERMODE con, COLORMODE color, bool isHandMode)
    {
        return Get<T>(user.values, UserData.Key(type, mode, con, color, isHandMode), UserData.Default(type, mode, con, color));
    }

    public T GetDataToValue<T>(UserData.PROGRESS progress)
    {
        return Get<T>(user.values, UserData.Key(progress), "0");
    }

    public T GetDataToValue<T>(SystemData.DATATYPE type, SystemData.OPTION option)
    {
        return Get<T>(system.values, SystemData.Key(type, option), SystemData.Default(option));
    }

    /// <summary>
    /// A mode is open when its Unlock value is 0 or less.
    /// </summary>
    public bool GetUnlockMode(GameData.KindOfGame kind, bool isHandMode)
    {
        return GetDataToValue<int>(UserData.DATATYPE.Unlock, kind, isHandMode) <= 0;
    }

    public bool GetUnlockAchieve(KEY_ACHIEVEMENT key)
    {
        return Get<int>(user.values, UserData.Key(key), "0") > 0;
    }
    #endregion

    #region Set
    public void SetData(UserData.DATATYPE type, GameData.KindOfGame kind, bool isHandMode, int value)
    {
        user.values[UserData.Key(type, kind.gameMode, kind.containerMode, kind.colorMode, isHandMode)] = ToText(value);
    }

    public void SetData(UserData.PROGRESS progress, int value)
    {
        user.values[UserData.Key(progress)] = ToText(value);
    }

    /// <summary>
    /// Marks the achievement unlocked.
    /// </summary>
    public void SetData(KEY_ACHIEVEMENT key)
    {
        user.values[UserData.Key(key)] = "1";
    }

    public void SetData(SystemData.DATATYPE type, SystemData.OPTION option, int value)
    {
        system.values[SystemData.Key(type, option)] = ToText(value);
    }

    public void SetData(SystemData.DATATYPE type, SystemData.OPTION option, float value)
    {
        system.values[SystemData.Key(type, option)] = ToText(value);
    }

    /// <summary>
    /// Records that the player has opened the page of this game mode.
    /// </summary>
    public void SetChecker(GAMEMODE mode, bool value)
    {
        user.values[UserData.Key(mode)] = value ? "1" : "0";
    }
    #endregion

    T Get<T>(Dictionary<string, string> values, string key, string defaultValue)
    {
        string value;
        if (!values.TryGetValue(key, out value))
            value = defaultValue;
        try
        {
            // Parsed as a number first, so an int key written as "2" can be read as float and back.
            double number = double.Parse(value, CultureInfo.InvariantCulture);
            return (T)Convert.ChangeType(number, typeof(T), CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            Debug.LogWarning("[SaveDataManager] Bad value for " + key + " : " + value);
            return (T)Convert.ChangeType(double.Parse(defaultValue, CultureInfo.InvariantCulture), typeof(T), CultureInfo.InvariantCulture);
        }
    }

    static string ToText(IConvertible value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }
}
