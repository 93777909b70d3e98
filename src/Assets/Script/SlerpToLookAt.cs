using UnityEngine;


/// <summary>
/// Target must be assigned. The Slerp factor Time.deltaTime * RotationSpeed eases in, closing a
/// share of the remaining angle each frame.
/// </summary>
public class SlerpToLookAt : MonoBehaviour {
    public Transform Target;
    public float RotationSpeed;
    Quaternion _lookRotation;
    Vector3 _direction;


    // Update is called once per frame
    void Update () 
    {
        //find the vector pointing from our position to the target
        _direction = (Target.position - transform.position).normalized;

        //create the rotation we need to be in to look at the target
        _lookRotation = Quaternion.LookRotation(_direction);

        //rotate us over time according to speed until we are in the required rotation
        transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * RotationSpeed);
    }
    
    
                 
}
