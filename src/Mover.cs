/*
 * Spins, bobs and pulses this object around the local position and scale it had at Start, but only
 * while a camera can see its renderer.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
    public Vector3 spinVector = new Vector3(0f, 0f, 360f);
    public Vector3 moveRange = new Vector3(0f, 2f, 0f);
    public float moveSpeed = 1f;
    public float pulseSpeed = 0f;
    private Vector3 origPos;
    private Vector3 origScale;
	
	bool isActive = true;
	
	void Start() {
		origPos = transform.localPosition;
		origScale = transform.localScale;
	}

    void Update()
    {
		
		if (!isActive) {
			return;
		}
		
        if (spinVector != Vector3.zero) {
            transform.Rotate(spinVector * Time.deltaTime);
        }
        if (moveSpeed != 0f)
        {
            // The object swings between origPos minus moveRange and origPos plus moveRange;
            // because this uses Time.time, objects with equal speeds move in step.
            transform.localPosition = origPos + moveRange * Mathf.Sin(Time.time * moveSpeed);
        }

        if (pulseSpeed != 0f)
        {
            // Scale ranges from 0.85 to 1.15 of the original.
            transform.localScale = origScale * (1f + 0.15f * Mathf.Sin(Time.time * pulseSpeed));
        }
    }

	
	//these optimize to not update when not on screen
    void OnBecameVisible()
    {
		isActive = true;
    }
	
	void OnBecameInvisible()
    {
		isActive = false;
    }
}
