/*
 * Empty component, given to enemies whose kind leaves remainder 2 mod 3.
 */
using UnityEngine;

public class ShieldAI : MonoBehaviour
{
}
