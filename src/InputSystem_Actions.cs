using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, which Unity generates from its .inputactions asset: the Player
/// map with Move, Dash and Jump.
/// </summary>
public class InputSystem_Actions
{
    public PlayerActions Player { get; } = new PlayerActions();

    /// <summary>
    /// The Player action map.
    /// </summary>
    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction();
        public InputAction Dash { get; } = new InputAction();
        public InputAction Jump { get; } = new InputAction();
    }
}
