using UnityEngine.InputSystem;

/// <summary>
/// The input actions that Unity generates from the project's .inputactions asset.
/// </summary>
public class InputSystem_Actions
{
    public PlayerActions Player { get; } = new();

    /// <summary>
    /// The Player action map.
    /// </summary>
    public class PlayerActions
    {
        public InputAction Move { get; } = new();
        public InputAction Dash { get; } = new();
        public InputAction Jump { get; } = new();
    }
}
