// Stands in for the publisher SDK's game-element kind, used to describe what a rewarded video pays.
public enum GameElementType
{
    State
}
