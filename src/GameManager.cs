using UnityEngine;

/// <summary>
/// Holds the game's state; Switch acts only while it is Playing.
/// </summary>
public class GameManager : MonoBehaviour
{
    public GameState currentState = GameState.Playing;
}
