/*
 * Player-controlled ship: it reads keys to turn and thrust, adds black-hole pull, moves by
 * velocity scaled with timeMultipler, clamps to maxDistance and aims the warp effect at the black
 * hole. Reaching the inner radius starts a death animation, unless the story is on its last
 * segment, and the animation ends by calling Gameplay.EndGame.
 */
using UnityEngine;

public class PlayerShip : MonoBehaviour {
    /// <summary>
    /// Velocity is a displacement per frame, not per second: position adds it directly, multiplied
    /// only by timeMultipler.
    /// </summary>
    public Vector2 velocity;
    public float orientation;
    public float power = 0.3f;
    public float turnSpeed = 270;
    public float shipMass = 10;
    public float maxDistance = 200;
    bool dying = false;
    float deathTime = 0;

    public AudioSource rocketIdle;
    public AudioSource rocketMovement;
    public AudioSource bhDeath;
    public AudioSource dangerHit;

    public ParticleSystem warpEffect;
    public ParticleSystem thrustPoop;
    public ParticleSystem dangerSplode;

    Gameplay gameplay;

    public bool thrusting = false;

    // Use this for initialization
    void Start () {
        gameplay = this.gameObject.GetComponentInParent<Gameplay>();
        velocity = new Vector2(0, 0);
        orientation = 0;
        deathTime = 0;
        dying = false;
        // Each round starts at (-50, 0), at rest and with orientation 0.
        this.transform.position = new Vector3(-50f, 0, 0);
        this.transform.localScale = new Vector3(1, 1, 1);
    }

    public void Restart()
    {
        // Reuses Start, so a new round gets the same reset as the first.
        this.Start();
    }

	// Update is called once per frame
	void Update () {
        if (dying)
        {
            // deathTime counts down from 5.5; at 1 or less the round ends, and EndGame deactivates
            // this object, so this branch stops running.
            if (deathTime <= 1)
            {
                this.GetComponentInParent<Gameplay>().EndGame();
            }
            else
            {
                // Shrinks from 1 at deathTime 5.5 to 0 at deathTime 1 (0.5 at 3.25), with each
                // axis jittered by a random factor from 0.5 to 1.5.
                float scale = ( deathTime - 1f ) / 4.5f;
                this.transform.localScale = new Vector3((Random.value + 0.5f) * scale, (Random.value + 0.5f) * scale, 1);
                deathTime -= Time.deltaTime;
            }
        }
        else
        {
            thrusting = Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.UpArrow);
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.LeftArrow))
            {
                orientation += turnSpeed * gameplay.timeMultipler * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.RightArrow))
            {
                orientation -= turnSpeed * gameplay.timeMultipler * Time.deltaTime;
            }


            if (thrusting)
            {
                // With power 0.3 at full time, a 0.02 s frame adds 0.006 to velocity.
                float impulse = power * gameplay.timeMultipler * Time.deltaTime;
                // Orientation 0 thrusts along +y, and positive angles turn counter-clockwise.
                Vector2 thrust = new Vector2(-Mathf.Sin(orientation * Mathf.Deg2Rad) * impulse, Mathf.Cos(orientation * Mathf.Deg2Rad) * impulse);
                velocity += thrust;
            }

            if (thrusting)
            {
                thrustPoop.Play();
                rocketIdle.volume = 0.2f;

                if ( !rocketIdle.isPlaying )
                {
                    rocketIdle.Play();
                }
            }
            else
            {
                thrustPoop.Stop();

                if (rocketIdle.isPlaying)
                {
                    // When thrust stops, the idle sound fades by 1 per second and stops once its
                    // volume reaches zero.
                    if ( rocketIdle.volume > 0)
                        rocketIdle.volume -= 1f * Time.deltaTime;
                    if ( rocketIdle.volume <= 0)
                    {
                        rocketIdle.Stop();
                    }
                }
            }

            BlackHoleGravity blackHolePull = this.GetComponentInParent<Gameplay>().GetComponentInChildren<BlackHoleGravity>();
            velocity += blackHolePull.doGravity(this.transform.position, this.shipMass);

            this.gameObject.transform.position = this.gameObject.transform.position + new Vector3(velocity.x, velocity.y, 0) * gameplay.timeMultipler;

            this.gameObject.transform.rotation = Quaternion.Euler(0, 0, orientation);

            if (this.gameObject.transform.position.magnitude > maxDistance)
            {
                // Hitting the boundary pins the ship to the circle of radius maxDistance and stops
                // it dead.
                this.gameObject.transform.position = this.gameObject.transform.position.normalized * maxDistance;
                velocity = new Vector2(0, 0);
            }

            float warp = blackHolePull.calcWarp(this.transform.position);
            Vector3 toBlackHole = (blackHolePull.transform.position - this.transform.position).normalized;
            // Atan2(-x, y) uses the same convention as orientation, so the effect's +y axis points
            // at the black hole.
            warpEffect.transform.rotation = Quaternion.Euler(0, 0, ( Mathf.Atan2(-toBlackHole.x, toBlackHole.y) / Mathf.PI ) * 180 ) ;
            // warp reaches 0 at the inner radius; on the final story segment, CheckLastMessage
            // shows that message instead of letting the ship die.
            if (warp <= 0)
            {
                //if this is the last message, the player cannot die!
                if (!gameplay.storyManager.CheckLastMessage())
                {
                    // Once dying is set, input and movement stop, and a start of 5.5 gives 4.5
                    // seconds of shrinking before EndGame.
                    rocketIdle.Stop();
                    thrusting = false;
                    dying = true;
                    deathTime = 5.5f;
                    bhDeath.Play();
                }
            }
        }
    }
}
