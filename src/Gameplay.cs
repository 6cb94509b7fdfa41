/*
 * Central game state: timeMultipler is the shared time scale (0 frozen, 1 normal) that moving
 * objects read. This component starts and ends rounds, handles pause and a two-second resume ramp,
 * and sets music volume from the time scale. One second after death it returns to character
 * selection. StartGame resets the ship, hazards and story before it unfreezes time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gameplay : MonoBehaviour {

    bool pausing = false;
    public AudioSource pirateMusic;
    public AudioSource scientistMusic;

    public Sprite pirateSprite;
    public Sprite scientistSprite;

    public PlayerShip playerShip;
    public PlayerSelect playerSelect;
    public StoryManager storyManager;
    public DangerManager dangerManager;
    /// <summary>
    /// Starts at 0, so nothing moves until a character is chosen.
    /// </summary>
    public float timeMultipler = 0f;

    public MessageDisplay messageDisplay;

    float deathTime = 0;

    // Use this for initialization
    void Start () {
        timeMultipler = 0;
        deathTime = 0;
    }

    public void StartGame( string charName )
    {
        this.playerShip.gameObject.SetActive(true);
        this.playerShip.Restart();
        this.dangerManager.Restart();

        storyManager.Restart( charName );

        if( charName == "pirate" )
        {
            playerShip.GetComponent<SpriteRenderer>().sprite = pirateSprite;
            pirateMusic.Play();
        }
        else if (charName == "scientist")
        {
            playerShip.GetComponent<SpriteRenderer>().sprite = scientistSprite;
            scientistMusic.Play();
        }
        messageDisplay.SetDisplayChar( charName );

        timeMultipler = 1f;
        deathTime = 0;
    }

    public void EndGame()
    {
        pirateMusic.Stop();
        scientistMusic.Stop();
        this.playerShip.gameObject.SetActive(false);
        // Counted down in Update; after one second the selection screen returns.
        deathTime = 1f;
    }

    public void DisplayMessage( string message, int expression )
    {
        // Opening a message freezes the game and ends any ramp, so that MessageDisplay can resume it
        // through togglePause.
        timeMultipler = 0;
        pausing = false;
        messageDisplay.ShowMessage( message, expression );
    }

    // Update is called once per frame
    void Update () {

        // Volume runs from 0.1 when frozen to 1.0 at full speed.
        pirateMusic.volume = timeMultipler * 0.9f + 0.1f;
        scientistMusic.volume = timeMultipler * 0.9f + 0.1f;

        if(Input.GetKeyDown( KeyCode.P) )
            togglePause();

        if( pausing )
        {
            // Adds 0.5 per second, so reaching 1 takes about two seconds.
            if( timeMultipler > 0f )
                timeMultipler += 0.5f * Time.deltaTime;

            if( timeMultipler >= 1 ){
                pausing = false;
                timeMultipler = 1f;
            }
        }

        if ( deathTime > 0 )
        {
            deathTime -= Time.deltaTime;
            if ( deathTime <= 0 )
            {
                playerSelect.gameObject.SetActive(true);
                // Re-running Start freezes time again while the selection screen is up.
                this.Start();
                deathTime = 0;
            }
        }
    }

    public void togglePause()
    {
        // Ignored while a resume ramp is running.
        if (pausing)
            return;
        if( timeMultipler == 1f)
        {
            timeMultipler = 0f;
        } else
        {
            // A small nonzero start lets the ramp in Update begin on the next frame.
            timeMultipler =  0.5f * Time.deltaTime;
            pausing = true;
        }
    }
}
