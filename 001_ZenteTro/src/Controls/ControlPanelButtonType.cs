namespace ZenteTro.Controls
{
    /// <summary>
    /// The face of a control panel key; ButtonImageConverter maps each value to its image and
    /// ControlPanelButton sizes Enter and EnterVertical wider or taller than the square keys.
    /// </summary>
    public enum ControlPanelButtonType
    {
        Default,
        Number0,
        Number1,
        Number2,
        Number3,
        Number4,
        Number5,
        Number6,
        Number7,
        Number8,
        Number9,
        Slash,
        Delete,
        SpeakerMute,
        ArrowLeftTop,
        ArrowRightBottom,
        Enter,
        EnterVertical
    }
}
