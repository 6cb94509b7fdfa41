/*
 * Checks the game end to end through Host: each test starts a fresh scene, picks a character with
 * Play in all but the last test, advances time with frame commands, sometimes placing the ship or
 * debris by hand between them, and asserts on the scripts' public fields. Log lists the story
 * entries present, and CloseMessageAndWaitForFullSpeed gets past an open message. At 1/60 s a
 * frame, 60 frames make one second, which sizes the tests' waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the scene that the console start builds, through the scripts' own code, with the
// start's own commands. The engine stand-in keeps its clock and keys in static state, so all the tests
// stay in this one class and run one after another.
public class GameTests
{
    /// <summary>
    /// The constructor has already run the first frame; Run then clicks the named button and runs
    /// one more.
    /// </summary>
    static Host Play(string character)
    {
        Host host = new Host();
        host.Run(character);
        return host;
    }

    static StoryItem[] Log(Host host) => host.gameplay.GetComponentsInChildren<StoryItem>();

    /// <summary>
    /// 61 frames outlast the second in which Space is ignored, one Space frame closes the message,
    /// and 120 frames give time its two seconds to ramp back to full speed.
    /// </summary>
    static void CloseMessageAndWaitForFullSpeed(Host host)
    {
        host.Run("61");
        host.Run("1 Space");
        host.Run("120");
    }

    /// <summary>
    /// The scientist gets seven entries and the pirate eight; the first lies 100 units from the
    /// centre and is the only current one. A later character word is refused, and the two tunes
    /// never both play.
    /// </summary>
    [Theory]
    [InlineData("scientist", 7)]
    [InlineData("pirate", 8)]
    public void ChoosingACharacterShowsTheShipWithItsSpriteMusicAndLog(string character, int entries)
    {
        Host host = Play(character);
        Gameplay gameplay = host.gameplay;
        Assert.False(gameplay.playerSelect.gameObject.activeSelf);
        Assert.True(gameplay.playerShip.gameObject.activeSelf);
        Assert.Equal(-50f, gameplay.playerShip.transform.position.x, 2);
        Assert.Equal(character + " ship", gameplay.playerShip.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True((character == "pirate" ? gameplay.pirateMusic : gameplay.scientistMusic).isPlaying);
        StoryItem[] log = Log(host);
        Assert.Equal(entries, log.Length);
        Assert.Equal(100f, log[0].transform.position.magnitude, 2);
        Assert.Equal(new[] { log[0] }, log.Where(item => item.isCurrent));

        Assert.StartsWith("The select panel is hidden.", host.Run(character == "pirate" ? "scientist" : "pirate"));
        Assert.False(gameplay.pirateMusic.isPlaying && gameplay.scientistMusic.isPlaying);
    }

    [Fact]
    public void ArrowsAndShiftsTurnTheShipThrustMovesItAndItStopsAtTheEdge()
    {
        Host host = Play("scientist");
        PlayerShip ship = host.gameplay.playerShip;
        // Twenty LeftArrow frames turn the ship to 90°, 4.5° a frame; forty RightShift frames
        // later bring it to -90° at the same rate.
        host.Run("20 LeftArrow");
        Assert.Equal(90f, ship.orientation, 2);
        // Thrusting from x = -199 must leave the ship exactly 200 units out on the axis with no x
        // speed.
        ship.transform.position = new Vector3(-199, 0, 0);
        host.Run("60 Space");
        Assert.Equal(200f, ship.transform.position.magnitude, 3);
        Assert.Equal(0f, ship.transform.position.y, 3);
        Assert.Equal(0f, ship.velocity.x);

        host.Run("40 RightShift");
        Assert.Equal(-90f, ship.orientation, 2);
        host.Run("30 UpArrow");
        Assert.True(ship.velocity.x > 0.14f);
        Assert.Equal(0f, ship.velocity.y, 3);
    }

    [Fact]
    public void TheHolePullsHarderNearerAndNothingMovesWhileTimeIsStopped()
    {
        Host host = Play("scientist");
        host.Run("61");
        PlayerShip ship = host.gameplay.playerShip;
        Assert.True(ship.velocity.x > 0 && ship.transform.position.x > -50f);
        BlackHoleGravity hole = host.gameplay.GetComponentInChildren<BlackHoleGravity>();
        // The pull is stronger at 40 units out than at 100, but the test requires the same pull at
        // 30 and at 10 units.
        Assert.True(hole.doGravity(new Vector3(-100, 0, 0), 10).x < hole.doGravity(new Vector3(-40, 0, 0), 10).x);
        Assert.Equal(hole.doGravity(new Vector3(-30, 0, 0), 10).x, hole.doGravity(new Vector3(-10, 0, 0), 10).x);

        // With time stopped by P, the one piece of debris, the ship and the first entry keep their
        // positions through two seconds.
        host.Run("1 P");
        Transform[] moving = host.gameplay.GetComponentsInChildren<DangerItem>().Select(item => item.transform)
            .Append(ship.transform).Append(Log(host)[0].transform).ToArray();
        Vector3[] before = moving.Select(t => t.position).ToArray();
        host.Run("120");
        Assert.Equal(3, moving.Length);
        Assert.Equal(before, moving.Select(t => t.position));
    }

    [Fact]
    public void DebrisFallsInShrinksAndVanishesOrHitsAndPushesTheShip()
    {
        Host host = Play("pirate");
        PlayerShip ship = host.gameplay.playerShip;
        // After 62 frames there is one piece of debris, about 300 units out; set 7 units from the
        // centre, it shrinks to between half and 0.8 of its size in one frame and is gone within a
        // second.
        host.Run("62");
        DangerItem falling = Assert.Single(host.gameplay.GetComponentsInChildren<DangerItem>());
        Assert.Equal(300f, falling.transform.position.magnitude, 0);
        falling.transform.position = new Vector3(0, 7, 0);
        host.Run("1");
        Assert.InRange(falling.transform.localScale.x, 0.5f, 0.8f);
        host.Run("60");
        Assert.DoesNotContain(falling, host.gameplay.GetComponentsInChildren<DangerItem>());

        // The newest debris, set 1 unit right of the ship and moving left, hits it in one frame:
        // the ship's x speed drops by more than 0.25, the hit sound and burst play and the debris
        // is removed.
        DangerItem hitting = host.gameplay.GetComponentsInChildren<DangerItem>().Last();
        hitting.transform.position = ship.transform.position + new Vector3(1, 0, 0);
        hitting.velocity = new Vector2(-0.5f, 0);
        Assert.False(ship.dangerHit.isPlaying);
        float before = ship.velocity.x;
        host.Run("1");
        Assert.True(ship.velocity.x < before - 0.25f);
        Assert.True(ship.dangerHit.isPlaying && ship.dangerSplode.isPlaying);
        Assert.DoesNotContain(hitting, host.gameplay.GetComponentsInChildren<DangerItem>());
    }

    [Fact]
    public void FlyingToTheCurrentEntryOpensItsMessageAndMakesTheNextCurrent()
    {
        Host host = Play("scientist");
        StoryItem[] log = Log(host);
        host.gameplay.playerShip.transform.position = log[0].transform.position;
        Assert.Contains("Message, portrait scientist 0: " + log[0].message, host.Run("1"));
        Assert.True(host.gameplay.messageDisplay.gameObject.activeSelf);
        Assert.False(log[0].isCurrent);
        Assert.True(log[1].isCurrent);
    }

    [Fact]
    public void EntriesAreCollectedOnlyInOrderWithTheExpressionOfTheProgress()
    {
        Host host = Play("pirate");
        StoryItem[] log = Log(host);
        PlayerShip ship = host.gameplay.playerShip;
        // Reaching the second entry while the first is current opens no message and leaves the
        // first current.
        ship.transform.position = log[1].transform.position;
        host.Run("1");
        Assert.True(log[0].isCurrent);
        Assert.False(host.gameplay.messageDisplay.gameObject.activeSelf);

        // Each pass stills the ship on an entry, reads the portrait after one frame, then parks it
        // at x = -150 while the message closes and time recovers.
        string[] portraits = log.Select(item =>
        {
            ship.transform.position = item.transform.position;
            ship.velocity = new Vector2(0, 0);
            host.Run("1");
            string portrait = host.gameplay.messageDisplay.messagePic.sprite.name;
            ship.transform.position = new Vector3(-150, 0, 0);
            CloseMessageAndWaitForFullSpeed(host);
            return portrait;
        }).ToArray();
        Assert.Equal(new[] { 0, 0, 0, 1, 1, 2, 2, 2 }.Select(expression => "pirate " + expression), portraits);
        Assert.DoesNotContain(log, item => item.isCurrent);
    }

    [Fact]
    public void TheMessageStopsTheGameIgnoresSpaceForASecondThenSpaceClosesItAndTimeRamps()
    {
        Host host = Play("pirate");
        PlayerShip ship = host.gameplay.playerShip;
        ship.transform.position = Log(host)[0].transform.position;
        host.Run("1");
        MessageDisplay message = host.gameplay.messageDisplay;
        // Time is at 0 and the ship stays put; Space and the prompt are off for the first 31
        // frames, and by 63 frames the prompt shows and Space closes the message, restarting time
        // just above 0.
        Vector3 at = ship.transform.position;
        host.Run("30 Space");
        Assert.True(message.gameObject.activeSelf);
        Assert.False(message.pressSpace.enabled);
        Assert.Equal(0f, host.gameplay.timeMultipler);
        Assert.Equal(at, ship.transform.position);
        host.Run("32");
        Assert.True(message.pressSpace.enabled);
        host.Run("1 Space");
        Assert.False(message.gameObject.activeSelf);
        Assert.InRange(host.gameplay.timeMultipler, 0.005f, 0.02f);

        // The next entry, reached while time still ramps up, opens a message that closes the same way.
        ship.transform.position = Log(host)[1].transform.position;
        host.Run("1");
        Assert.True(message.gameObject.activeSelf);
        host.Run("62");
        host.Run("1 Space");
        Assert.InRange(host.gameplay.timeMultipler, 0.005f, 0.02f);
        host.Run("120");
        Assert.Equal(1f, host.gameplay.timeMultipler);
    }

    [Fact]
    public void PStopsTimeAndDucksTheMusicThenRampsBackOverTwoSecondsIgnoringPMeanwhile()
    {
        Host host = Play("scientist");
        Gameplay gameplay = host.gameplay;
        // P leaves time at 0 and the music at a tenth of its volume; two more P frames start the
        // ramp to between 0.02 and 0.03 and do not stop it again.
        host.Run("1 P");
        host.Run("1");
        Assert.Equal(0f, gameplay.timeMultipler);
        Assert.Equal(0.1f, gameplay.scientistMusic.volume, 3);
        host.Run("1 P");
        host.Run("1 P");
        Assert.InRange(gameplay.timeMultipler, 0.02f, 0.03f);
        // The ramp is still short of 1 after 100 more frames and reaches it, with full volume, 20
        // frames later.
        host.Run("100");
        Assert.True(gameplay.timeMultipler < 1f);
        host.Run("20");
        Assert.Equal(1f, gameplay.timeMultipler);
        Assert.Equal(1f, gameplay.scientistMusic.volume, 3);
    }

    [Fact]
    public void FallingInEndsTheShipThenTheSelectScreenReturnsForANewGame()
    {
        Host host = Play("scientist");
        Gameplay gameplay = host.gameplay;
        PlayerShip ship = gameplay.playerShip;
        // Left alone, the ship falls in within 400 frames and shrinks while the death sound plays;
        // 400 frames later the ship and music are gone, the select panel is back and time is at 0.
        host.Run("400");
        Assert.True(ship.bhDeath.isPlaying);
        Assert.True(ship.transform.localScale.x < 1f);
        Assert.False(gameplay.playerSelect.gameObject.activeSelf);
        host.Run("400");
        Assert.False(ship.gameObject.activeSelf);
        Assert.False(gameplay.scientistMusic.isPlaying);
        Assert.True(gameplay.playerSelect.gameObject.activeSelf);
        Assert.Equal(0f, gameplay.timeMultipler);

        // A new choice restores the ship's full scale and leaves exactly the pirate's eight
        // entries.
        host.Run("pirate");
        Assert.True(ship.gameObject.activeSelf);
        Assert.Equal(1f, ship.transform.localScale.y);
        Assert.Equal(8, Log(host).Length);
        Assert.True(gameplay.pirateMusic.isPlaying);
    }

    [Fact]
    public void TheShipIsSparedInTheHoleWhileTheLastEntryIsCurrentAndItsMessageShows()
    {
        Host host = Play("scientist");
        StoryItem[] log = Log(host);
        // Advancing the story to one short of its length makes the last entry current; the ship at
        // (0, -3) then reaches it, opening its message with expression 2 instead of falling in.
        for (int i = 0; i < log.Length - 1; i++)
            host.gameplay.storyManager.NextStoryItem();
        CloseMessageAndWaitForFullSpeed(host);
        host.gameplay.playerShip.transform.position = new Vector3(0, -3, 0);
        Assert.Contains("Message, portrait scientist 2: " + log[log.Length - 1].message, host.Run("1"));
        Assert.False(host.gameplay.playerShip.bhDeath.isPlaying);
        Assert.Equal(1f, host.gameplay.playerShip.transform.localScale.x);
    }

    [Fact]
    public void TheCameraZoomsOutToKeepTheShipInViewAndBackInWhenItReturns()
    {
        Host host = Play("scientist");
        Camera camera = host.gameplay.GetComponentInChildren<Camera>();
        // With time stopped the camera still follows: the ship 150 units up widens it to at least
        // 150 in one frame, and five seconds after the ship returns to 20 units out it has
        // narrowed to between 20 and 40.
        host.Run("1 P");
        host.gameplay.playerShip.transform.position = new Vector3(0, 150, 0);
        host.Run("1");
        Assert.True(camera.orthographicSize >= 150f);
        host.gameplay.playerShip.transform.position = new Vector3(-20, 0, 0);
        host.Run("300");
        Assert.InRange(camera.orthographicSize, 20f, 40f);
    }

    [Fact]
    public void TheWarpFactorIsOneBeyondTheOuterRadiusZeroInsideTheInnerAndLinearBetween()
    {
        // A Host with no chosen character is enough; the warp factor is 1 at 8 and 9 units out,
        // 0.5 at 6 and 0 at 3.
        BlackHoleGravity hole = new Host().gameplay.GetComponentInChildren<BlackHoleGravity>();
        Assert.Equal(1f, hole.calcWarp(new Vector3(0, 9, 0)));
        Assert.Equal(1f, hole.calcWarp(new Vector3(8, 0, 0)));
        Assert.Equal(0.5f, hole.calcWarp(new Vector3(0, -6, 0)));
        Assert.Equal(0f, hole.calcWarp(new Vector3(3, 0, 0)));
    }
}
