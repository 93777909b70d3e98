/*
 * Raycasts a screen point against targetLayer and, if the hit object has an Animator, sets the
 * animationName bool for animationDuration seconds; mouse releases and HomeSwitch both use it.
 */
using UnityEngine;
using System.Collections;

public class TouchDetector : MonoBehaviour
{
    
	public string animationName;
	public float animationDuration;
	public LayerMask targetLayer;
	
	public static TouchDetector instance;
	
	void Awake()
	{
		instance = this;
		
	}
	
	void Update()
	{
	
		if(Input.GetMouseButtonUp(0))
		{
			DetectTouchAtPosition(Input.mousePosition);
		}
	}
	
	public void DetectTouchAtPosition(Vector3 position)
	{
		
		   RaycastHit hit;
       
	        Ray ray = Camera.main.ScreenPointToRay(position);
		    if (Physics.Raycast(ray,out hit,float.MaxValue,targetLayer))
	    	{
				
				Animator animator = hit.collider.gameObject.GetComponent<Animator>();
				if(animator)
				{
					StartCoroutine(_PlayAnimation(animator));
				}
				
				
				
			}
			
		
		
	}
    
	IEnumerator _PlayAnimation(Animator animator)
	{		
		animator.SetBool(animationName, true);
		
		// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the bool stays set.
		yield return new WaitForSeconds(animationDuration);
		
		animator.SetBool(animationName,false);		
	}
}
