namespace DotNetDialogs
{
    /// <summary>
    /// Slots of the parameters array that AddMessageOptionsForm reads; the same slots that
    /// AddVoteOptionsForm reads for the running dir, title bar colour, title prefix and the title
    /// and back-button text colour.
    /// </summary>
    public enum ParamsAddEllezaForm
    {
        userdataDir = 0,
        toolbarColor = 1,
        toolbarText = 2,
        textColor = 4,
    }

    /// <summary>
    /// Slots of the options array that AddMessageOptionsForm reads and writes.
    /// </summary>
    public enum MessagesOptions
    {
        messagelanguage = 0,
        respondingCounts,
        counterOnMessageSlide,
        specificAmountOfMessages,
        messagesAmount,
        messagesLayoutId,
        musicId,
        closingSlideCorrectAnswers,
        ApplyAll,
    }
}
