/*
 * Prints each string raised by a sibling EventTest's OnEvent, subscribing once at Start.
 */
using UnityEngine;

public class Helloer : MonoBehaviour
{
    private void Start()
    {
        GetComponent<EventTest>().OnEvent += SayHello;
    }

    void SayHello(string str)
    {
        print(str);
    }
}
