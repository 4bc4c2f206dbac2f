/*
 * Keeps a trauma level in 0..1 that AddTrauma raises and Update lowers linearly, sending its
 * valueCurve result to the event every frame.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Meltetia.Polish
{
  public partial class TraumaFactor : MonoBehaviour
  {
    float decayTime = 0.5f;
    AnimationCurve valueCurve = AnimationCurve.Linear(0, 0, 1, 1);

    public float CurrentValue => valueCurve.Evaluate(currentTrauma);
    public void AddTrauma(float amount) => currentTrauma = Mathf.Clamp01(currentTrauma + amount);

    [System.Serializable]
    class DriveValueEvent : UnityEvent<float> { }

    void Update() {
      // With decayTime 0.5, a level of 1 falls to 0 in half a second.
      currentTrauma = Mathf.Clamp01(currentTrauma - Time.deltaTime / decayTime);
      driveValueEvent.Invoke(CurrentValue);
    }
  }
}
