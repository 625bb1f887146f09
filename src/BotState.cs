/// <summary>
/// Three states a bot can be in: hunting, preparing or retreating.
/// </summary>
public enum BotState
{
    Hunting,
    Preparing,
    Retreating
}
