/*
 * Raises OnEvent with the string "Event" on each frame that Space is pressed down.
 */
using System;
using UnityEngine;

public class EventTest : MonoBehaviour
{
    public event Action<string> OnEvent;
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Space))
            OnEvent?.Invoke("Event");
    }
}
