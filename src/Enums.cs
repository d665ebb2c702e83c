/// <summary>
/// Declares plain enumerations used elsewhere: tree sizes, difficulty levels, an on/off internet
/// flag, item kinds and game states.
/// </summary>
internal enum MountainTreesSize
{
    XXL,
    XL,
    L,
    M
}
public enum GameLevel
{
    Easy,Medium,Difficult
}

public enum InternetState
{
    On,
    Off
}

public enum InviteItem
{
    None,
    Stick,
    Racket,
    Baseball,
    Slingshot,
    GolfClub,
    Cannon,
    Attempts
}

public enum GameState
{
	Intro, //0
    ToolAnimation, //1
	Hit, //2
	Playing, //3 
	Pause, //4
	Lose, //5
	Won //6
}
