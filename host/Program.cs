// The console start. It does the Unity engine's part for the scripts in src/: it builds the scene in
// code, runs frames from typed commands and prints a line of what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prints the screen line once before reading anything, then answers each nonblank input line with
/// Host.Run until standard input ends, when ReadLine returns null.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The invariant culture makes every number that Screen and Run format use a dot as the
        // decimal separator, so the printed lines are the same under any machine locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host host = new Host();
        Console.WriteLine(host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() != "")
                Console.WriteLine(host.Run(line));
        }
    }
}

/// <summary>The scene as the scripts expect it; the art is blank placeholder sprites.</summary>
public static class Scene
{
    /// <summary>
    /// Creates every object under one root and fills the fields the scripts read, then returns the
    /// root's Gameplay component, through which the host and the tests reach the rest. No script
    /// runs here: Start and Update first run in the frame that the Host constructor steps.
    /// </summary>
    public static Gameplay Build()
    {
        GameObject root = new GameObject("Gameplay");
        Gameplay gameplay = root.AddComponent<Gameplay>();
        Transform top = root.transform;
        Child("BlackHole", top).AddComponent<BlackHoleGravity>();

        // The ship waits at (-50, 0) inactive, so frames skip its behaviours and hierarchy lookups
        // such as Screen's do not see it until it is shown.
        GameObject ship = Child("PlayerShip", top);
        ship.transform.position = new Vector3(-50, 0, 0);
        PlayerShip playerShip = gameplay.playerShip = ship.AddComponent<PlayerShip>();
        ship.AddComponent<SpriteRenderer>();
        playerShip.rocketIdle = Sound("RocketIdle", ship.transform);
        playerShip.rocketMovement = Sound("RocketMovement", ship.transform);
        playerShip.bhDeath = Sound("BlackHoleDeath", ship.transform);
        playerShip.dangerHit = Sound("DangerHit", ship.transform);
        playerShip.warpEffect = Child("WarpEffect", ship.transform).AddComponent<ParticleSystem>();
        playerShip.thrustPoop = Child("Thrust", ship.transform).AddComponent<ParticleSystem>();
        playerShip.dangerSplode = Child("DangerBurst", ship.transform).AddComponent<ParticleSystem>();
        ship.SetActive(false);
        gameplay.pirateSprite = new Sprite("pirate ship");
        gameplay.scientistSprite = new Sprite("scientist ship");

        GameObject select = Child("PlayerSelect", top);
        gameplay.playerSelect = select.AddComponent<PlayerSelect>();
        gameplay.playerSelect.scientistButton = Child("ScientistButton", select.transform).AddComponent<Button>();
        gameplay.playerSelect.pirateButton = Child("PirateButton", select.transform).AddComponent<Button>();

        GameObject panel = Child("MessageDisplay", top);
        MessageDisplay messageDisplay = gameplay.messageDisplay = panel.AddComponent<MessageDisplay>();
        messageDisplay.messagePic = Child("Portrait", panel.transform).AddComponent<Image>();
        messageDisplay.messageText = Child("MessageText", panel.transform).AddComponent<Text>();
        messageDisplay.pressSpace = Child("PressSpace", panel.transform).AddComponent<Text>();
        messageDisplay.messageSound = Sound("MessageSound", panel.transform);
        messageDisplay.scientist = Portraits("scientist");
        messageDisplay.pirate = Portraits("pirate");

        // The originals that StoryManager and DangerManager clone are not in the scene themselves.
        GameObject storyItem = new GameObject("StoryItem");
        storyItem.AddComponent<ParticleSystem>();
        gameplay.storyManager = Child("StoryManager", top).AddComponent<StoryManager>();
        // The clone source sits outside the root, so Engine.Step, which walks only the root's
        // hierarchy, never starts or updates it, and Screen never counts it.
        gameplay.storyManager.storyItem = storyItem.AddComponent<StoryItem>();
        gameplay.dangerManager = Child("DangerManager", top).AddComponent<DangerManager>();
        gameplay.dangerManager.dangerItem = new GameObject("DangerItem").AddComponent<DangerItem>();

        GameObject camera = Child("Camera", top);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 10;
        camera.AddComponent<AutoCam>();

        gameplay.scientistMusic = Sound("ScientistMusic", top);
        gameplay.pirateMusic = Sound("PirateMusic", top);
        return gameplay;
    }

    /// <summary>
    /// The object is made parentless and then attached, which appends it to the parent's children,
    /// so hierarchy walks meet siblings in the order Build creates them.
    /// </summary>
    static GameObject Child(string name, Transform parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent);
        return child;
    }

    static AudioSource Sound(string name, Transform parent) => Child(name, parent).AddComponent<AudioSource>();

    /// <summary>
    /// Portraits("pirate") gives sprites named "pirate 0", "pirate 1" and "pirate 2", the names
    /// that the message line prints.
    /// </summary>
    static Sprite[] Portraits(string character) =>
        Enumerable.Range(0, 3).Select(expression => new Sprite(character + " " + expression)).ToArray();
}

/// <summary>Runs the scene's frames from typed commands and tells what the screen shows.</summary>
public class Host
{
    static readonly KeyCode[] noKeys = new KeyCode[0];
    public readonly Gameplay gameplay;

    public Host()
    {
        gameplay = Scene.Build();
        // The engine runs the first frame as the scene loads, before anything can be clicked.
        Frames(1, noKeys);
    }

    /// <summary>
    /// Returns the screen line, preceded by the select-panel notice or a message line when either
    /// applies; input that matches no command returns only the usage text and runs no frame. The
    /// panel's visibility and text are read before any frame, so a message that opens or changes
    /// during the command can be told apart from one already showing.
    /// </summary>
    public string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        MessageDisplay panel = gameplay.messageDisplay;
        bool shown = panel.gameObject.activeSelf;
        string text = panel.messageText.text;
        string said = "";

        if (words.Length == 1 && (words[0] == "scientist" || words[0] == "pirate"))
        {
            // This tests the select object's activeInHierarchy, not the button, so a character
            // word given while the panel is hidden only adds the notice and runs no frame.
            if (!gameplay.playerSelect.gameObject.activeInHierarchy)
                said = "The select panel is hidden.\n";
            else
            {
                // A click lands within a frame, and what it destroys goes at that frame's end.
                (words[0] == "scientist" ? gameplay.playerSelect.scientistButton : gameplay.playerSelect.pirateButton).onClick.Invoke();
                Frames(1, noKeys);
            }
        }
        else if (words.Length > 0 && int.TryParse(words[0], out int frames) && frames > 0
            && words.Skip(1).All(word => Enum.TryParse(word, out KeyCode _) && !int.TryParse(word, out _)))
        {
            Frames(frames, words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
        }
        else
        {
            return "Commands: scientist | pirate | N [KEY...] to run N frames holding those keys, KEY one of: "
                + string.Join(" ", Enum.GetNames<KeyCode>());
        }

        // Only a panel that was hidden before, or that now holds other text, yields a line, so an
        // open message is not repeated on every command.
        if (panel.gameObject.activeSelf && (!shown || panel.messageText.text != text))
            said += "Message, portrait " + panel.messagePic.sprite.name + ": " + panel.messageText.text + "\n";
        return said + Screen();
    }

    /// <summary>
    /// Each frame lasts 1/60 s and holds the given keys, but only the first counts them as newly
    /// pressed, so "30 Space" is one press of Space held for half a second.
    /// </summary>
    void Frames(int count, KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
            Engine.Step(gameplay.gameObject, 1f / 60f, keys, i == 0 ? keys : noKeys);
    }

    /// <summary>
    /// The lookups skip inactive objects, so hidden sounds, effects, debris and entries are neither
    /// listed nor counted. The log part shows the current entry's index, or the count twice when
    /// none is current: with seven entries it shows "log 2/7" when the third is current and "log
    /// 7/7" when none is. Volume appears only below 1, and particle systems on log entries are left
    /// out of the effects.
    /// </summary>
    public string Screen()
    {
        PlayerShip ship = gameplay.playerShip;
        Vector3 position = ship.transform.position;
        StoryItem[] log = gameplay.GetComponentsInChildren<StoryItem>();
        StoryItem current = log.FirstOrDefault(item => item.isCurrent);
        Vector3 entry = current == null ? new Vector3() : current.transform.position;
        string playing = string.Join(" ", gameplay.GetComponentsInChildren<AudioSource>().Where(sound => sound.isPlaying)
            .Select(sound => sound.gameObject.name + (sound.volume < 1 ? $" (volume {sound.volume:0.00})" : "")));
        string effects = string.Join(" ", gameplay.GetComponentsInChildren<ParticleSystem>()
            .Where(effect => effect.isPlaying && effect.GetComponent<StoryItem>() == null).Select(effect => effect.gameObject.name));
        MessageDisplay panel = gameplay.messageDisplay;
        return $"select {Shown(gameplay.playerSelect.gameObject)} | ship {Shown(ship.gameObject)} at ({position.x:0.00}, {position.y:0.00})"
            + $" velocity ({ship.velocity.x:0.000}, {ship.velocity.y:0.000}) angle {ship.orientation:0.0} scale {ship.transform.localScale.x:0.00}"
            + $" | time x{gameplay.timeMultipler:0.00} | camera {gameplay.GetComponentInChildren<Camera>().orthographicSize:0.00}"
            + $" | debris {gameplay.GetComponentsInChildren<DangerItem>().Length}"
            + (current == null ? $" | log {log.Length}/{log.Length}" : $" | log {Array.IndexOf(log, current)}/{log.Length}, current at ({entry.x:0.0}, {entry.y:0.0})")
            + $" | message {Shown(panel.gameObject)}" + (panel.gameObject.activeSelf && panel.pressSpace.enabled ? ", press space" : "")
            + $" | sounds: {(playing == "" ? "none" : playing)} | effects: {(effects == "" ? "none" : effects)}";
    }

    static string Shown(GameObject obj) => obj.activeSelf ? "shown" : "hidden";
}
