/*
 * Shakes the object around the pose it had at Start, using Perlin noise sampled along scaled time
 * for smooth position and rotation offsets. Update rebuilds the pose from that base each frame,
 * and OnDestroy restores it.
 */
using NaughtyAttributes;
using UnityEngine;
namespace Meltetia.Polish
{
  public partial class PerlinMovement : MonoBehaviour
  {
    bool translateX = true;
    bool translateY = true;
    float maxTranslation = 3f;
    bool rotateZ = true;
    float maxRotationAngle = 15f;
    float frequency = 8f;
    float _multiplier = 1f;

    public float Multiplier {
      get { return _multiplier; }
      set { _multiplier = value; }
    }
    void Update() {
      float deltaX = 0, deltaY = 0, deltaZ = 0, deltaRotX = 0, deltaRotY = 0, deltaRotZ = 0;

      //Apply translation
      var x = (Time.time+INSTANCE_SEED_OFFSET)*frequency;
      // PerlinNoise gives roughly 0..1, and subtracting 0.5 then doubling maps it to about -1..1,
      // so noise 0.75 with multiplier 1 gives an X offset of 3 * 0.5 = 1.5.
      if(translateX)
        deltaX=maxTranslation*_multiplier*((Mathf.PerlinNoise(x,0)-0.5f)*2);
      // Sampling at (x,0), (0,x) and (x,x) reads different parts of the noise field, so the axes
      // do not move in step.
      if(translateY)
        deltaY=maxTranslation*_multiplier*((Mathf.PerlinNoise(0,x)-0.5f)*2);
      if(translateZ)
        deltaZ=maxTranslation*_multiplier*((Mathf.PerlinNoise(x,x)-0.5f)*2);
      
      //Apply Rotation
      var x_rot = (Time.time+INSTANCE_SEED_OFFSET+ROTATION_SEED_OFFSET)*frequency;
      if(rotateX)
        deltaRotX=maxRotationAngle*_multiplier*((Mathf.PerlinNoise(x_rot,0)-0.5f)*2);
      if(rotateY)
        deltaRotY=maxRotationAngle*_multiplier*((Mathf.PerlinNoise(0,x_rot)-0.5f)*2);
      if(rotateZ)
        deltaRotZ=maxRotationAngle*_multiplier*((Mathf.PerlinNoise(x_rot,x_rot)-0.5f)*2);
    

      // Setting the pose from the stored base, not adding to the current one, keeps offsets from
      // piling up into drift.
      transform.localPosition=startingLocalPos+new Vector3(deltaX,deltaY,deltaZ);
      transform.localRotation=startingLocalRot*Quaternion.Euler(deltaRotX,deltaRotY,deltaRotZ);
    }

    void Start() {
      // A random time offset for each instance keeps several shaking objects from moving in sync.
      INSTANCE_SEED_OFFSET=Random.Range(0,5000);
      startingLocalPos=transform.localPosition;
      startingLocalRot=transform.localRotation;
    }

    private void OnDestroy() {
      transform.localPosition=startingLocalPos;
      transform.localRotation=startingLocalRot;
    }
  }//class
}//namespace
