/*
 * Tips a pillar over a hinge on one edge of its collider as the player approaches along z. Awake
 * creates a child pivot object at that edge. Each physics step, while the game is playing and the
 * player is within Zoffset of the pillar, the distance covered is mapped through motionCurve to a
 * target angle, and the pillar is turned by the difference from the angle it already has. Once the
 * player reaches the pillar's z, the start pose is restored and the total angle is applied in one
 * step. Disabling the pillar puts it back in its start pose.
 */
using UnityEngine;

public class FallingPillar : MonoBehaviour
{
    public AnimationCurve motionCurve;
    public float Zoffset;
    public Directions Direction;

    public float DegreesToRotate;
    Quaternion startRotation;
    Vector3 startPosition;
    Vector3 rotationPoint;// rotation object is used to specify rotate around point for direction.


    float rotatedDegrees;
    GameObject player;


    bool isInitialized = false;
    GameObject rotationObject;

    int dirIndicator; // + means, specfied dir, - means opposite dir
    void Awake()
    {
        rotationObject = new GameObject();
        rotationObject.transform.parent = this.transform;// to move as per the parent.
        isInitialized = true;
        reset();
    }

    void reset()
    {
        rotatedDegrees = 0;
        startRotation = transform.rotation;
        startPosition = transform.localPosition;
        // The pivot is placed only after Awake has created rotationObject.
        if (isInitialized)
        {
            setRotationPoint();
        }
    }

    void setRotationPoint()
    {
        // Left and right hinge on the bottom near edge at the low or high x side and turn about
        // the z axis; forward and back hinge on the bottom far or near edge at centre x and turn
        // about the x axis. The bounds are world-space, read at reset time.
        switch (Direction)
        {
            case Directions.left:
                Bounds b = GetComponentInChildren<Collider>().bounds;
                rotationPoint = new Vector3(b.min.x, b.min.y, b.min.z);
                dirIndicator = 1;
                break;
            case Directions.right:
                b = GetComponentInChildren<Collider>().bounds;
                rotationPoint = new Vector3(b.max.x, b.min.y, b.min.z);
                dirIndicator = -1;
                break;
            case Directions.forward:
                b = GetComponentInChildren<Collider>().bounds;
                rotationPoint = new Vector3(b.center.x, b.min.y, b.max.z);
                dirIndicator = 1;
                break;
            case Directions.back:
                b = GetComponentInChildren<Collider>().bounds;
                rotationPoint = new Vector3(b.center.x, b.min.y, b.min.z);
                dirIndicator = -1;
                break;

        }
        // The pivot is a child, so it moves with the pillar from here on.
        rotationObject.transform.position = rotationPoint;
    }

    void FixedUpdate()
    {

        if (GameManager.Player != null)
        {
            player = GameManager.Player.gameObject;
        }

        if (player != null && GameManager.CurrentState == GameManager.GameState.Playing)
        {
            if ((player.transform.position.z) > this.transform.position.z - Zoffset)
            {
                Anim();
            }
        }
    }

    void Anim()
    {
        // Worked example: with Zoffset 10 and the player 4 units short of the pillar, vz is (10 -
        // 4) / 10 = 0.6 along the curve, and the curve's value is then multiplied by
        // DegreesToRotate.
        float zPlusOffset = (this.transform.position.z - (player.transform.position.z));
        float vz = (Zoffset - zPlusOffset) / Zoffset;
        // Mathf.Repeat wraps values of 1 or more back below 1; such values only occur once the
        // player has passed the pillar, where this angle is not used.
        vz = Mathf.Repeat(vz, 1);
        float v = motionCurve.Evaluate(vz);
        v *= DegreesToRotate;
        float degrees = v;
        if (zPlusOffset > 0)
        {
            rotate(degrees);
        }
        else
        {
            setDestionationTransform();
        }
    }

    void rotate(float destDegrees)
    {
        // Only the change since the last step is applied, because RotateAround adds onto the
        // current pose; rotatedDegrees keeps the running total.
        float diff = destDegrees - rotatedDegrees;

        switch (Direction)
        {
            case Directions.left:
                this.transform.RotateAround(rotationObject.transform.position, Vector3.forward, dirIndicator * diff);
                rotatedDegrees += diff;
                break;
            case Directions.right:
                this.transform.RotateAround(rotationObject.transform.position, Vector3.forward, dirIndicator * diff);
                rotatedDegrees += diff;
                break;
            case Directions.forward:
                this.transform.RotateAround(rotationObject.transform.position, Vector3.right, dirIndicator * diff);
                rotatedDegrees += diff;
                break;
            case Directions.back:
                this.transform.RotateAround(rotationObject.transform.position, Vector3.right, dirIndicator * diff);
                rotatedDegrees += diff;
                break;
        }
    }

    void setDestionationTransform()
    {
        // Resetting the pose first and then rotating by the stored total gives the same final pose
        // as the incremental steps.
        this.transform.localPosition = startPosition;
        this.transform.rotation = startRotation;

        switch (Direction)
        {
            case Directions.left:
                this.transform.RotateAround(rotationObject.transform.position, Vector3.forward, dirIndicator * rotatedDegrees);
                break;
            case Directions.right:
                this.transform.RotateAround(rotationObject.transform.position, Vector3.forward, dirIndicator * rotatedDegrees);
                break;
            case Directions.forward:
                this.transform.RotateAround(rotationObject.transform.position, Vector3.right, dirIndicator * rotatedDegrees);
                break;
            case Directions.back:
                this.transform.RotateAround(rotationObject.transform.position, Vector3.right, dirIndicator * rotatedDegrees);
                break;
        }
    }

    void OnEnable()
    {
        reset();
    }
    void OnDisable()
    {
        this.transform.localPosition = startPosition;
        this.transform.rotation = startRotation;
    }
}
