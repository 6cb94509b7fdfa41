using UnityEngine;

public class DangerItem : MonoBehaviour {

    public Vector2 velocity;
    public float rotationSpeed = 45f;
    public float mass = 10f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        //move
        Gameplay gameplay = this.gameObject.GetComponentInParent<Gameplay>();

        this.transform.rotation = Quaternion.Euler(0, 0, this.transform.rotation.eulerAngles.z + rotationSpeed * Time.deltaTime * gameplay.timeMultipler);

        // Velocity is stored per frame, not per second, and is scaled by timeMultipler when it is
        // applied to the position.
        BlackHoleGravity blackHolePull = gameplay.GetComponentInChildren<BlackHoleGravity>();
        velocity += blackHolePull.doGravity(this.transform.position, this.mass);

        this.gameObject.transform.position = this.gameObject.transform.position + new Vector3(velocity.x, velocity.y, 0) * gameplay.timeMultipler;

        //if object is going to hit the player, hit the player
        Vector3 relPos = gameplay.playerShip.transform.position - this.transform.position;
        // Within 2 units the item hits the ship. The ship is pushed along the item-to-ship
        // direction, scaled by how closely the relative velocity lines up with it, times 0.3.
        if ( relPos.magnitude < 2 )
        {
            Vector2 relvel = velocity - gameplay.playerShip.velocity;
            relPos.Normalize();
            // If the relative velocity is zero, its normalized vector is zero, so dot is 0 and no
            // push is applied.
            float dot = Vector3.Dot(relPos, new Vector3(relvel.x, relvel.y, 0).normalized);
            gameplay.playerShip.velocity += new Vector2(relPos.x, relPos.y) * dot * 0.3f;

            gameplay.playerShip.dangerHit.Play();
            gameplay.playerShip.dangerSplode.Play();

            Object.Destroy( this.gameObject );
        }

        // calcWarp never returns more than 1, so the item is always rescaled. It shrinks to
        // nothing as it reaches the inner radius.
        float warp = blackHolePull.calcWarp(this.gameObject.transform.position);
        if (warp <= 1)
        {
            this.gameObject.transform.localScale = new Vector3(warp, warp, 1);
            // The item may already have been destroyed by a hit above. Destroy only takes effect
            // at the end of the frame, so this code still runs.
            if (warp <= 0)
            {
                Object.Destroy(this.gameObject);
            }
        }
    }
}
