namespace PuzzleDrop
{
    /// <summary>
    /// Which state LoadingState opens next.
    /// </summary>
    public enum eLoadingStates
    {
        Start = 0,
        Play
    }

    public enum eDirection
    {
        kLeft,
        kRight
    }

    /// <summary>
    /// OptionsYesNo's packed state: choice * 2 + highlight bit, so odd values are highlighted.
    /// </summary>
    public enum eIYesNo
    {
        YesNormal = 0,
        YesActive = 1,
        NoNormal = 2,
        NoActive = 3
    }

    /// <summary>
    /// The rotation choice as the menu stores it in iRotation: Yes is Locals.Off (pieces arrive
    /// turned), No is Locals.On (pieces arrive upright).
    /// </summary>
    public enum eYesNo
    {
        No = 1,
        Yes = 2
    }

    /// <summary>
    /// The rotation line's start value; No * 2 + 1 is eIYesNo.NoActive.
    /// </summary>
    public enum eRotation
    {
        Yes = 0,
        No = 1
    }

    /// <summary>
    /// Sound values follow eSounds (Slow is Soft, Normal is Upbeat, Off is None); for rotation,
    /// Off turns the pieces and On keeps them upright.
    /// </summary>
    public enum Locals
    {
        Slow = 0,
        Normal = 1,
        On = 1,
        Off = 2
    }

    /// <summary>
    /// Follows eBackgrounds.
    /// </summary>
    public enum BackgroundLocals
    {
        Embossed_WB,
        Embossed,
        Light,
        None
    }

    public enum Directions
    {
        Right,
        Left,
        Up,
        Down
    }

    public enum PauseMenuOptions
    {
        Resume,
        Options,
        Restart,
        Quit
    }
}
