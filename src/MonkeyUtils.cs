/*
 * Declares four small enums for button display states, input kinds, screen kinds and rope item
 * kinds.
 */
using UnityEngine;

public enum GameButtonStates
{
    Normal = 0,
    Selected = 1,
    Deactivated = 2,
}
public enum GameInputType
{
    Button = 0,
    Touch = 1,
}
public enum GameScreenType
{
    GamePlay = 0,
    GameOver = 1,
    MainMenu = 2,
    Settings = 3,
    Pause = 4,
}
public enum RopeItemType
{
    Spark = 0,
    Wood = 1,
    WoodWithBanana = 2,
}
