/*
 * Shows a story message with a portrait chosen by character and expression. After a one-second
 * delay it accepts Space, which resumes time through Gameplay.togglePause and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDisplay : MonoBehaviour {

    public Sprite[] scientist;
    public Sprite[] pirate;
    public Image messagePic;
    public Text messageText;
    public Text pressSpace;
    public AudioSource messageSound;
    string dispCharName;
    float waitTimer = 0f;

    // Use this for initialization
    void Start () {
        // Hidden until ShowMessage activates it; while it is inactive, Update does not run.
        this.gameObject.SetActive(false);
    }

    public void SetDisplayChar( string charName )
    {
        dispCharName = charName;
    }
    
    public void ShowMessage( string message, int expression )
    {
        pressSpace.enabled = false;
        if(dispCharName == "pirate" )
        {
            // expression indexes the sprite arrays; StoryManager supplies 0, 1 or 2.
            messagePic.sprite = pirate[expression];
        } else
        {
            messagePic.sprite = scientist[expression];
        }
        this.gameObject.SetActive(true);
        messageText.text = message;
        // Space is ignored until this one-second timer runs out.
        waitTimer = 1f;
        messageSound.Play();
    }

    // Update is called once per frame
    void Update () {
        if (waitTimer > 0)
            waitTimer -= Time.deltaTime;
        else
        {
            pressSpace.enabled = true;
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Gameplay gameplay = this.gameObject.GetComponentInParent<Gameplay>();
                // With time at 0 and no ramp running, this call starts the resume ramp.
                gameplay.togglePause();
                this.gameObject.SetActive(false);
            }
        }
    }
}
