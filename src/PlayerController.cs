using UnityEngine;

/// <summary>
/// The player's shared state: the input actions, the move input, the facing direction, the last
/// dash time and the energy that kills add to and the kill zone empties.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public InputSystem_Actions inputSystem;
    public Vector2 moveInput;
    public int facingDir = 1;
    public float lastDodgeTime;
    public float energy;

    void Awake()
    {
        // Created here so that Player_Move finds it when it subscribes in Start.
        inputSystem = new InputSystem_Actions();
    }
}
