/*
 * Works as a kill trigger. A Player-tagged collider sets the referenced PlayerController's energy
 * to 0, while an Enemy-tagged one is disabled, sent its death animation trigger and destroyed one
 * second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Restart : MonoBehaviour
{
    [SerializeField] private PlayerController playerController;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && playerController)
        {
            playerController.energy = 0f;
        }

        if (other.CompareTag("Enemy"))
        {
            // Collider and physics are switched off first, so the enemy stops interacting while
            // its death animation plays.
            Collider2D enemyCollider = other.GetComponent<Collider2D>();

            if (enemyCollider)
            {
                enemyCollider.enabled = false;
            }

            Rigidbody2D enemyRigidbody = other.GetComponent<Rigidbody2D>();

            if (enemyRigidbody)
            {
                enemyRigidbody.simulated = false;
            }

            Animator enemyAnimator = other.GetComponent<Animator>();

            if (enemyAnimator)
            {
                enemyAnimator.SetTrigger("IsDie");
            }
            StartCoroutine(DeathCoroutine(other, 1f));
        }
    }

    private IEnumerator DeathCoroutine(Collider2D enemy, float delay)
    {
        yield return new WaitForSeconds(delay);

        // The enemy may already have been destroyed during the delay, so it is checked before
        // Destroy.
        if (enemy != null)
        {
            Destroy(enemy.gameObject);
        }
    }
}
