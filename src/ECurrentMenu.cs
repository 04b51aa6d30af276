/*
 * Lists every menu screen a current-menu value can name, with None included as its own value.
 */
namespace JaltaVia
{
    public enum ECurrentMenu
    {
        None,
        Main,
        NewGame,
        NewGameConfirmation,
        ExitConfirmation,
        Congratulations,
        HighScores,
        Options,
        Background,
        CardBack,
        HelpControls,
        HelpRules,
        Credits,
        DemoAdForMovementLimit,
        DemoAdForHighScores,
        CantDeal,
        SelectCards
    }
}
