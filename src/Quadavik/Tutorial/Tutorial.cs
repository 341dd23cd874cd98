namespace Quadavik.Tutorial
{
    /// <summary>
    /// Directions the crane hand moves in, reported to the tutorial.
    /// </summary>
    public enum VECTOR
    {
        Front,
        Back,
        Left,
        Right,
        Up,
        Down,
    }

    public delegate void DlMove(VECTOR vec);
}
