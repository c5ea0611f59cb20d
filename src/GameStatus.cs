/*
 * A shared asset for the run: gameState holds the current phase, and gameEvent streams run events
 * such as the fail that ends a run.
 */
using UniRx;
using UnityEngine;

public enum GameState
{
    InLevel, EndLosePause, PreLoading, PostLoading
}

public enum GameEvent
{
    playerStart, relive, animFailStart
}

[CreateAssetMenu(fileName = "GameStatus", menuName = "Data/GameStatus", order = 0)]
public class GameStatus : ScriptableObject
{
    public ReactiveProperty<GameState> gameState = new ReactiveProperty<GameState>();
    public Subject<GameEvent> gameEvent = new Subject<GameEvent>();
}
