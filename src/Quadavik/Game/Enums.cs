namespace Quadavik.Game
{
    /// <summary>
    /// Container kinds; the value is also the index of the container's model.
    /// </summary>
    public enum ContainerType
    {
        Normal,
        GasTank,
        Rubber,
        Background,
    }

    /// <summary>
    /// What a container carries; the value is the material row offset used by GameData.
    /// </summary>
    public enum ContainerItemType
    {
        None,
        Good,
        Bad,
        Normal = None,
        NONE = None,
    }

    public enum PlayerTurn
    {
        P1,
        P2,
        None,
        Player1 = P1,
    }

    /// <summary>
    /// Input schemes: gaze with touchpad, tracked remote, gamepad, Oculus touch.
    /// </summary>
    public enum INPUTTYPE
    {
        Touch,
        Remote,
        GamePad,
        Oculus = Touch,
    }
}
