/*
 * Abstract base whose subclasses each return a configured SurvivalGameModeFactory from Create.
 */
using Random = System.Random;

public abstract class AbstractMultiplayerSurvivalModeFactory
{
    public AbstractMultiplayerSurvivalModeFactory() { }

    public abstract SurvivalGameModeFactory Create();
}
