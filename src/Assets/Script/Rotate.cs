using UnityEngine;

public class Rotate : MonoBehaviour {
	
	public bool isEnabled;
	public float speed = 10.0f;
	
	// Update is called once per frame
	void Update () {
		if(isEnabled)
		{
			// Spins about the negative Y axis at speed degrees per second.
			transform.Rotate(Vector3.down * Time.deltaTime * speed);
		}
	}
	
	public void SetRotation(bool opt)
	{
		isEnabled = opt;
	}
}
