/*
 * Lists the screens the game moves between, from the welcome screen through shopping and info.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public enum InGameState
{
    Welcome,
    Playing,
    Result,
    Shoping,
    Info
}
