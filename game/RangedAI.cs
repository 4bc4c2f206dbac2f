/*
 * Empty component, given to enemies whose kind is divisible by 3.
 */
using UnityEngine;

public class RangedAI : MonoBehaviour
{
}
