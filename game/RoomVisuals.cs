/*
 * Turns on the AI components of a room's enemies when the player enters and turns them off when
 * the player leaves. They start off at Start. Room forwards its trigger events here. KillEveryone
 * destroys the listed enemies' objects and empties the array.
 */
using UnityEngine;

public class RoomVisuals : MonoBehaviour
{
    public Enemy[] enemies;

    public void KillEveryone() {
        foreach (Enemy enemy in enemies) {
            Destroy(enemy.gameObject);
            // Replacing the field inside the loop does not end the loop early, because foreach
            // keeps iterating the array it started with.
            enemies = new Enemy[0];
        }
    }

    private void Start() {
        PlayerExitedRoom();
    }

    public void PlayerEnteredRoom()
    {
        // An empty array returns early. Destroyed entries left in the array compare equal to null
        // and are skipped.
        if (enemies.Length == 0) {
            return;
        }

        foreach (Enemy enemy in enemies) {
            if (enemy != null) {
                // Each AI type is optional; only the components present on this enemy are enabled.
                if (enemy.GetComponent<RangedAI>()) {
                    enemy.GetComponent<RangedAI>().enabled = true;
                }

                if (enemy.GetComponent<MeleeAI>()) {
                    enemy.GetComponent<MeleeAI>().enabled = true;
                }

                if (enemy.GetComponent<ShieldAI>()) {
                    enemy.GetComponent<ShieldAI>().enabled = true;
                }
            }
        }
    } 

    public void PlayerExitedRoom()
    {
        if (enemies.Length == 0) {
            return;
        }

        foreach (Enemy enemy in enemies) {
            // Killed enemies compare equal to null and are skipped, as in PlayerEnteredRoom.
            if (enemy == null) {
                continue;
            }

            if (enemy.GetComponent<RangedAI>()) {
                enemy.GetComponent<RangedAI>().enabled = false;
            }

            if (enemy.GetComponent<MeleeAI>()) {
                enemy.GetComponent<MeleeAI>().enabled = false;
            }

            if (enemy.GetComponent<ShieldAI>()) {
                enemy.GetComponent<ShieldAI>().enabled = false;
            }
        }
    } 
}
