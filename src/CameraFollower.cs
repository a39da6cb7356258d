using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    public GameObject Target; //Object camera is attached to
    /// <summary>
    /// Only x and y of these bounds are used; each min must not exceed its max or Clamp gives the
    /// wrong edge.
    /// </summary>
    public Vector3 minValues;   //To make the camera stay within boundaries (all of the play areas)
    public Vector3 maxValues;

    // Start is called before the first frame update
    void Start()
    {
    }

    //Uses lateUpdate as opposed to normal update so that parent is already moved before camera moves (and there's no jitter)
    void LateUpdate()
    {
        //Move camera so it's in line with target's position (minus the fact that camera should be in an unclamped dimension)
        var desiredPosition = new Vector3(Target.transform.position.x, Target.transform.position.y, -10);
        // The z keeps the camera's own depth rather than the -10 in desiredPosition, so that -10
        // never reaches the transform.
        var clampedPosition = new Vector3(Mathf.Clamp(desiredPosition.x, minValues.x, maxValues.x),
            Mathf.Clamp(desiredPosition.y, minValues.y, maxValues.y), transform.position.z);
        transform.position = clampedPosition;

    }
}
