using UnityEngine;

/// <summary>
/// The player's state that the scripts share: input, facing, last dash time and energy.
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
