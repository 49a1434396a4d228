/*
 * Swings a set of objects back and forth around their local Z axis, using one coroutine that
 * samples a curve each frame. Starting angles are captured in Awake and restored on disable, so
 * each object swings from its own original angle. The loop either repeats forever or ends after
 * one period of rotationTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphicObjectsRotator : MonoBehaviour
{
    [SerializeField]
    private float rotationTime = 0.5f;
    [SerializeField]
    private float maxDegrees = 45f;
    [SerializeField]
    private bool autoTurnOn;
    [SerializeField]
    private bool repeat;

    [SerializeField]
    private AnimationCurve rotatingCurve;

    [SerializeField]
    private GameObject[] objectsToRotate;

    private float time;
    private List<Vector3> originalRotation;
    private Coroutine rotationRoutine;

    /// <summary>
    /// Only Z is set, so the curve value scales the swing about the Z axis alone.
    /// </summary>
    private Vector3 maxRotation { get { return new Vector3(0, 0, maxDegrees); } }

    void Awake()
    {
        originalRotation = new List<Vector3>();

        foreach (GameObject objectToRotate in objectsToRotate)
        {
            // Index i here pairs with objectsToRotate[i] in Reset and Rotate, so the array must
            // not change after Awake.
            originalRotation.Add(objectToRotate.transform.localRotation.eulerAngles);
        }

    }

    void OnEnable()
    {
        if (autoTurnOn)
        {
            StartRotation();
        }
    }

    void OnDisable()
    {
        StopRotation();
        Reset();
    }

    public void Reset()
    {
        for (int i = 0; i < objectsToRotate.Length; i++)
        {
            objectsToRotate[i].transform.localRotation = Quaternion.Euler(originalRotation[i]);
        }
    }

    /// <summary>
    /// A rotation still running is stopped first, so one coroutine drives the objects.
    /// </summary>
    public void StartRotation()
    {
        StopRotation();
        rotationRoutine = StartCoroutine(Rotate());
    }
    
    public void StopRotation()
    {
        if (rotationRoutine != null)
        {
            StopCoroutine(rotationRoutine);
            rotationRoutine = null;
        }
    }

    System.Collections.IEnumerator Rotate()
    {
        time = 0;

        while (true)
        {
            time += Time.deltaTime;

            // Example: rotationTime 0.5 and time 0.7 give phase 0.2, then 0.4 after the division,
            // so the curve is sampled at 40% of a period.
            float phase = Mathf.Repeat(time, rotationTime);

            phase /= rotationTime;

            float blend = rotatingCurve.Evaluate(phase);


            Vector3 toRotate = maxRotation * blend;
            for (int i = 0; i<objectsToRotate.Length; i++)
            {
                // The offset is subtracted, so a curve value of 1 puts the object maxDegrees below
                // its original Z angle.
                Quaternion rotation = Quaternion.Euler(originalRotation[i] - toRotate);
                objectsToRotate[i].transform.localRotation = rotation;
            }


            yield return null;

            // This is checked after the yield, so a one-shot rotation draws at least one frame and
            // stops once more than one period has passed. The objects stay at their last sampled
            // angle until Reset.
            if (!repeat && time > rotationTime)
            {
                break;
            }

        }
    }
}
