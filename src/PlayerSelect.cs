/*
 * Character selection screen: each button starts a game with its character name, which is the
 * string that Gameplay and MessageDisplay compare against. It then hides the screen until Gameplay
 * shows it again after death.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelect : MonoBehaviour {

    public Button scientistButton;
    public Button pirateButton;

    // Use this for initialization
    void Start () {
        scientistButton.onClick.AddListener(StartScientist);
        pirateButton.onClick.AddListener(StartPirate);
	}
	
	// Update is called once per frame
	void Update () {
    }

    void StartScientist()
    {
        Gameplay gameplay = this.GetComponentInParent<Gameplay>();
        gameplay.StartGame("scientist");
        this.gameObject.SetActive(false);
    }

    void StartPirate()
    {
        Gameplay gameplay = this.GetComponentInParent<Gameplay>();
        gameplay.StartGame("pirate");
        this.gameObject.SetActive(false);
    }

}
