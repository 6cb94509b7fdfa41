/*
 * Spins the black hole and answers two queries from other objects: a velocity change that pulls
 * them toward it, and a warp factor that they use as a scale and as a death test.
 */
using UnityEngine;

public class BlackHoleGravity : MonoBehaviour {

    public float innerRadius = 4f;
    public float outerRadius = 8f;
    public float mass = 1000f;
    public float rotationSpeed = 45f;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update() {
        this.transform.rotation = Quaternion.Euler(0, 0, this.transform.rotation.eulerAngles.z + rotationSpeed * Time.deltaTime);
    }

    public Vector2 doGravity( Vector3 position, float objectMass)
    {
        Vector3 relPos = this.transform.position - position;

        // Squared distance is floored at 1000, so the pull stops growing inside about 31.6 units;
        // for example 1000 * 10 / 50² = 4.
        float gravity = mass * objectMass/ Mathf.Max(1000f, relPos.sqrMagnitude);
        relPos.Normalize();
        relPos *= gravity;
        relPos *= Time.deltaTime * this.gameObject.GetComponentInParent<Gameplay>().timeMultipler;

        return new Vector2(relPos.x, relPos.y) * Time.deltaTime;
    }

    public float calcWarp( Vector3 position )
    {
        Vector3 relPos = (position - this.transform.position);
        // Linear ramp: distance 6 with radii 4 and 8 gives 0.5.
        if (relPos.magnitude > outerRadius)
            return 1f;
        else if (relPos.magnitude < innerRadius)
            return 0f;
        else
            return (relPos.magnitude - innerRadius) / (outerRadius - innerRadius);
    }
}
