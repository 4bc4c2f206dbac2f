/*
 * Records the player's recent path and, while the recall input is held, moves the body back along
 * it. Update adds a point to the head of a linked list once the body has moved beyond
 * positionChangeThreshold from the newest point and positionSaveInterval has built up. The oldest
 * points are dropped beyond maxRecallTime / positionSaveInterval entries. The recall coroutine
 * makes the body kinematic, disables its collider, inverts facing and walks it toward the newest
 * point, popping each one it reaches, until the input is released or the buffer empties. Then it
 * restores all of these. IsGoingBack blocks both saving and a second recall while one runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;

[RequireComponent(typeof(Rigidbody2D), typeof(PlayerCardinalFacer), typeof(PlayerMovement))]
[RequireComponent(typeof(Collider2D))]
public class Recall : MonoBehaviour
{
    [Header("Controls")]
    [SerializeField] KeyCode controllerButton = KeyCode.Joystick1Button0;
    [SerializeField] KeyCode keyboardKey = KeyCode.Backspace;

    [Header("Balance")]
    public float recallTimeScale = 2f;
    public float startFadeLength = .3f;
    public float endFadeLength = .2f;

    [Header("Visuals")]
    [Range(0, 1)] public float chromaticAberrationIntensity = 1f;

    [Header("Buffer Settingss")]
    [SerializeField] float maxRecallTime;
    [SerializeField] float positionSaveInterval;
    public float positionChangeThreshold;

    [SerializeField] bool debug = false;

    private Rigidbody2D rigidbody;
    private PlayerCardinalFacer cardinalFacer;
    private Collider2D collider;

    private LinkedList<Vector2> positionBuffer;
    /// <summary>
    /// Set once in Awake from maxRecallTime / positionSaveInterval: 3 and 0.1 give 30 points.
    /// </summary>
    private int POSITION_BUFFER_SIZE;
    private int savedPointCount;
    private float timeSinceLastSavedPoint;

    private ChromaticAberration chromaticAberration;

    public bool IsGoingBack { get; private set; }

    void Update()
    {
        if (Input.GetKeyDown(controllerButton) || Input.GetKeyDown(keyboardKey))
        {
            // Presses during a running recall are ignored.
            if (!IsGoingBack)
                StartCoroutine(_GoBackInTime());
        }

        if (IsGoingBack) return;
        
        if (savedPointCount == 0)
        {
            SavePosition();
        }
        else
        {
            if (Vector2.Distance(rigidbody.position, 
                positionBuffer.First.Value) > positionChangeThreshold)
            {
                // The timer only advances while the body is beyond the threshold from the newest
                // point, so standing still adds no points. Right after a save the distance is
                // zero, so the timer pauses until the body moves away.
                timeSinceLastSavedPoint += Time.deltaTime;

                if (timeSinceLastSavedPoint > positionSaveInterval)
                {
                    SavePosition();
                }
            }
        }
    }

    private IEnumerator _GoBackInTime()
    {
        // Fade-in animations
        float fadeMultiplier = 0f;
        Tween startMultiplierFade = DOTween.To(() => fadeMultiplier, (m) => fadeMultiplier = m, 1, startFadeLength);
        chromaticAberration.enabled.Override(true);

        cardinalFacer.facingSource = PlayerCardinalFacer.FacingSource.Movement;
        cardinalFacer.invert = true;
        rigidbody.isKinematic = true;
        collider.enabled = false;

        IsGoingBack = true;

        float t = 0;

        // Starts partway into the first segment: with an interval of 0.2 and 0.05 seconds since
        // the last save, t is 0.75.
        t = 1f - (timeSinceLastSavedPoint / positionSaveInterval);
        while ((Input.GetKey(controllerButton) || Input.GetKey(keyboardKey)) && savedPointCount > 0)
        {
            chromaticAberration.intensity.Override(fadeMultiplier);

            // fadeMultiplier rises from 0 to 1 over startFadeLength, so motion eases in. At full
            // strength, with a scale of 2, an interval of 0.2 and a 0.02 s frame, t grows by 0.2
            // per frame.
            t += Time.deltaTime * recallTimeScale * fadeMultiplier / positionSaveInterval;

            // Lerping from the current position rather than from the segment start means each
            // frame closes a growing fraction of the remaining gap.
            rigidbody.MovePosition(Vector2.Lerp(rigidbody.position, positionBuffer.First.Value, t));

            if (t > 1)
            {
                // The newest point is reached, so it is removed and the overshoot carries into the
                // next segment.
                PopBufferStack();
                t -= 1;
            }

            yield return null;
        }

        // Fade-out animations
        if (startMultiplierFade != null && !startMultiplierFade.IsComplete()) startMultiplierFade.Kill();
        DOTween.To(() => chromaticAberration.intensity.value, 
            (m) => chromaticAberration.intensity.Override(m), 0, endFadeLength);

        IsGoingBack = false;
        cardinalFacer.facingSource = PlayerCardinalFacer.FacingSource.Input;
        cardinalFacer.invert = false;
        rigidbody.isKinematic = false;
        collider.enabled = true;
    }

    void SavePosition()
    {
        // The head is the newest point; recall reads and removes from this end.
        positionBuffer.AddFirst(rigidbody.position);
        savedPointCount++;
        timeSinceLastSavedPoint = 0;

        EnforceBufferSize();
    }

    void PopBufferStack()
    {
        positionBuffer.RemoveFirst();
        savedPointCount--;
    }

    void EnforceBufferSize()
    {
        // Removes from the tail, the oldest points, until the count fits the cap.
        while (savedPointCount > POSITION_BUFFER_SIZE)
        {
            positionBuffer.RemoveLast();
            savedPointCount--;
        }
    }

    void OnGUI()
    {
        if (debug && positionBuffer != null && savedPointCount > 0)
        {
            string text = "(";

            foreach (var item in positionBuffer)
            {
                text += item.ToString();
                text += ", ";
            }

            // Drops the trailing ", " left by the loop.
            text = text.Substring(0, text.Length - 2);
            text += ")";

            GUILayout.TextArea(text);
        }
    }

    void Awake()
    {
        positionBuffer = new LinkedList<Vector2>();

        rigidbody = GetComponent<Rigidbody2D>();

        cardinalFacer = GetComponent<PlayerCardinalFacer>();
        cardinalFacer.facingSource = PlayerCardinalFacer.FacingSource.Input;

        collider = GetComponent<Collider2D>();

        POSITION_BUFFER_SIZE = Mathf.RoundToInt(maxRecallTime / positionSaveInterval);
    }

    void Start()
    {
        // Seeds the buffer with the starting position so Update's distance check has a newest
        // point to compare against.
        SavePosition();
        timeSinceLastSavedPoint = 0;

        // With no tagged camera or volume, chromaticAberration stays null.
        PostProcessVolume volume = GameObject.FindWithTag("MainCamera")?.GetComponentInChildren<PostProcessVolume>();
        chromaticAberration = volume?.profile.GetSetting<ChromaticAberration>();
    }
}
