using UnityEngine;

namespace Meltetia.Polish
{
  public partial class PerlinMovement
  {
    // A 2D camera moves in its own plane and turns about z only.
    bool translateZ = false;
    bool rotateX = false;
    bool rotateY = false;
    const float ROTATION_SEED_OFFSET = 100f;
    int INSTANCE_SEED_OFFSET;
    Vector3 startingLocalPos;
    Quaternion startingLocalRot;
  }
}
