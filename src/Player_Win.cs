/*
 * Shows the assigned win UI when a Player-tagged collider enters this trigger, as long as a win UI
 * is set.
 */
using UnityEngine;

public class Player_Win : MonoBehaviour
{
    public GameObject winUI;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && winUI != null)
        {
            winUI.SetActive(true);
        }
    }

}
