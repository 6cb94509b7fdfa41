/*
 * Keeps the player ship in view by easing the orthographic camera's size toward a target set from
 * the ship's larger axis offset from the camera, never letting the size drop below that offset.
 */
using UnityEngine;

public class AutoCam : MonoBehaviour {

    public float currentSize = 10f;
    public float minTriggerFactor = 0.8f;
    public float maxTriggerFactor = 1f;
    float sizeTarget = 10f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Gameplay gameplay = gameObject.GetComponentInParent<Gameplay>();
        Vector3 relativeVec = gameplay.playerShip.transform.position - GetComponent<Camera>().transform.position; 
        float maxVec = Mathf.Max( Mathf.Abs(relativeVec.x), Mathf.Abs(relativeVec.y) );

        currentSize = GetComponent<Camera>().orthographicSize;
        // Hysteresis: with size 10, an offset of 7 (ratio 0.7) sets the target to 7, while an
        // offset of 12 (ratio 1.2) sets it to 14.4.
        if( maxVec / currentSize < minTriggerFactor ) {
            sizeTarget = maxVec;
        }
        else if( maxVec / currentSize > maxTriggerFactor ) {
            sizeTarget = maxVec * 1.2f;
        }

        float cameraSize = GetComponent<Camera>().orthographicSize;
        cameraSize = Mathf.Max(maxVec, (sizeTarget - cameraSize) * Time.deltaTime + cameraSize);
        GetComponent<Camera>().orthographicSize = cameraSize;

    }

}
