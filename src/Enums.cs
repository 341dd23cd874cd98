/// <summary>
/// Game modes. Only ARCADE and SURVIVAL are single-play modes (Count); save keys and the mode
/// index use the numbers.
/// </summary>
public enum GAMEMODE
{
    ARCADE,
    SURVIVAL,
    Count,
    MULTIPLAY,
    NONE,
}

/// <summary>
/// Container modes; BASIC to MIXED are the four stages, each with its own zone.
/// </summary>
public enum CONTAINERMODE
{
    BASIC,
    EXPLOSIVE,
    RUBBERY,
    MIXED,
    Count,
    SPECIAL,
    TUTORIAL,
    NONE,
}

/// <summary>
/// Colour modes: three or five container colours.
/// </summary>
public enum COLORMODE
{
    COLOR3,
    COLOR5,
    Count,
    COUNT = Count,
    TUTORIAL,
    NONE,
    BOX10,
}

/// <summary>
/// Container colours. The first five name the materials; Grey has its own table.
/// </summary>
public enum ColorType
{
    Red,
    Green,
    Blue,
    Yellow,
    Purple,
    Count,
    Grey,
}

public enum PLATFORM
{
    Oculus,
    Steam,
    PS4,
}

public enum CONTROLLER
{
    Hand,
    GamePad,
}

/// <summary>
/// Scene names; ToString gives the name the scene is loaded by.
/// </summary>
public enum SCENENAME
{
    Start,
    Loading,
    CS_Main,
    CS_Game,
    CS_Credit,
}

/// <summary>
/// Languages; their names are the child nodes of each RegionText row in the XML.
/// </summary>
public enum LANGUAGE
{
    English,
    Korean,
    Japanese,
    French,
    German,
    ChineseSimple,
    ChineseTraditional,
    Russian,
    Spanish,
    Portuguese,
    Dutch,
    Italian,
}
