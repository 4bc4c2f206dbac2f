/*
 * At Start, makes the Cinemachine virtual camera under the MainCamera-tagged object follow this
 * transform, then removes this component.
 */
using UnityEngine;
using Cinemachine;

public class RegisterAtMainCameraFollow : MonoBehaviour
{
    void Start()
    {
        GameObject.FindWithTag("MainCamera").GetComponentInChildren<CinemachineVirtualCamera>().Follow = transform;
        Destroy(this);
    }
}
