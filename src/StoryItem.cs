/*
 * A story marker that orbits the origin at its own distance and spin, both scaled by
 * timeMultipler. Only the current marker shows its particles, and when the ship comes within 5
 * units it asks StoryManager to advance.
 */
using UnityEngine;

public class StoryItem : MonoBehaviour {
    public string message;
    public float rotationSpeed = 45f;
    public float orbitDistance = 50f;
    public float orbitPos = 0;
    public bool isCurrent = false;
    
	// Use this for initialization
	void Start () {
		
	}

    public void SetOrbitColor(  float segmentPercent )
    {
        ParticleSystem.MainModule main = this.GetComponentInChildren<ParticleSystem>().main;
        // Hue runs from 0 to 1 along the story, at fixed saturation and brightness.
        main.startColor = Color.HSVToRGB(segmentPercent, 0.8f, 1f );
    }

    float calcOrbitSpeed( float orbitDistance )
    {
        // Closer orbits move faster: distance 50 gives 20 / 46, about 0.43 radians per second.
        return 20f / ( orbitDistance - 4f );
    }

    public void SetCurrentSegment( bool currentSegment )
    {
        if ( currentSegment )
        {
            isCurrent = true;
            this.GetComponentInChildren<ParticleSystem>().Play();
        }
        else
        {
            isCurrent = false;
            this.GetComponentInChildren<ParticleSystem>().Stop();
        }

    }

    // Update is called once per frame
    void Update () {
        Gameplay gameplay = this.gameObject.GetComponentInParent<Gameplay>();

        orbitPos += calcOrbitSpeed( this.orbitDistance ) * Time.deltaTime * gameplay.timeMultipler;
        this.transform.rotation = Quaternion.Euler(0, 0, this.transform.rotation.eulerAngles.z + rotationSpeed * Time.deltaTime * gameplay.timeMultipler);
        // orbitPos 0 places the marker at (0, orbitDistance); as orbitPos increases, it moves
        // counter-clockwise.
        this.transform.position = new Vector3(-Mathf.Sin(orbitPos) * orbitDistance, Mathf.Cos(orbitPos) * orbitDistance,0);

        
        if (!isCurrent)
            return;

        if ( (gameplay.playerShip.transform.position - this.transform.position).magnitude < 5 )
        {
            gameplay.storyManager.NextStoryItem();
        }
	}
}
