/*
 * TraumaFactor's state; GameScene wires driveValueEvent to PerlinMovement by reflection.
 */
using UnityEngine;

namespace Meltetia.Polish
{
  public partial class TraumaFactor
  {
    float currentTrauma;
    [SerializeField] DriveValueEvent driveValueEvent = new DriveValueEvent();
  }
}
