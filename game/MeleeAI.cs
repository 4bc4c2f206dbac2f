/*
 * Empty component, given to enemies whose kind leaves remainder 1 mod 3.
 */
using UnityEngine;

public class MeleeAI : MonoBehaviour
{
}
