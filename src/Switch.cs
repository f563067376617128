/*
 * Lets the player toggle gates with the gamepad's east button while standing in this trigger and
 * while the game state is Playing. Trigger enter and exit set canBeInteracted and the player
 * reference. InteractAction swaps each paired closed and open gate object and then plays the
 * switch and gate sounds.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Switch : MonoBehaviour
{
    private bool canBeInteracted;
    private GameObject player;
    [SerializeField] private Transform[] openGate;
    [SerializeField] private Transform[] closeGate;
    [SerializeField] private AudioSource switchSound;
    [SerializeField] private AudioSource gateSound;
    [SerializeField] private GameManager gameManager;

    void Update()
    {
        // Only the gamepad's east button is polled, and wasPressedThisFrame makes one press toggle
        // only once.
        if (Gamepad.current != null && Gamepad.current.buttonEast.wasPressedThisFrame)
        {
            if (canBeInteracted)
            {
                if (gameManager.currentState == GameState.Playing)
                {
                    InteractAction();
                }
            }

        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            canBeInteracted = true;
            player = other.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            canBeInteracted = false;
            player = null;
        }
    }
    private void InteractAction()
    {
        // openGate and closeGate are paired by index, so closeGate needs at least as many entries
        // as openGate; a pair where neither object is active is left unchanged.
        for (int i = 0; i < openGate.Length; i++)
        {
            if (closeGate[i].gameObject.activeInHierarchy)
            {
                closeGate[i].gameObject.SetActive(false);
                openGate[i].gameObject.SetActive(true);

            }
            else if (openGate[i].gameObject.activeInHierarchy)
            {
                closeGate[i].gameObject.SetActive(true);
                openGate[i].gameObject.SetActive(false);
            }
        }

        // Both sounds play on every press, even if no pair changed state.
        switchSound.Play();
        gateSound.Play();
    }
}
