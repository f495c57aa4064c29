/*
 * Drives a scene through Session scripts ("click", "throw hit" or "throw miss", "wait" with
 * seconds) and checks gameplay behaviours by their visible effects. The tests read active flags,
 * transforms, colours, Time.timeScale, tween state, and the text that a run returns or that
 * Engine.Log receives. Each test starts from Session.AtHome and reaches shared objects through the
 * UIManager, GameManager and EconomyManager singletons. Lines tagged "[tween]" or "[sound]" in a
 * run's returned text show what a step played.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BehaviourTests
{
    [Fact]
    public void StreakTextsShowPlayAndHideThenGoBackToTheirPlaceAndTheCameraShakesOnlyInAStreak()
    {
        var session = Session.AtHome();
        session.Run("click PlayButton");
        Text ballText = UIManager.instance.streakUI.ballStreakText;
        Text sliceText = UIManager.instance.streakUI.sliceStreakText;
        Vector3 ballTextHome = ballText.transform.localPosition;
        DOTweenAnimation shake = Session.Named("Main Camera").GetComponent<DOTweenAnimation>();

        // One hit leaves the camera shake idle, and a second consecutive hit starts it, which
        // fixes the point where a streak begins.
        session.Run("throw hit");
        Assert.False(shake.isPlaying);
        string streak = session.Run("throw hit");
        Assert.True(shake.isPlaying);
        Assert.Contains("[tween] SliceStreakText restarts", streak);
        Assert.NotEqual(ballTextHome, ballText.transform.localPosition);
        // The scale is changed by hand, so the later Vector3.one check proves the text's scale is
        // put back rather than simply never touched.
        sliceText.transform.localScale = new Vector3(2, 2, 2);

        // After 1.6 seconds both streak texts must be hidden and back at their resting transform.
        // A further 3.5 seconds lets the background return to normalBGColor.
        session.Run("wait 1.6");
        Assert.False(ballText.gameObject.activeSelf);
        Assert.False(sliceText.gameObject.activeSelf);
        Assert.Equal(ballTextHome, ballText.transform.localPosition);
        Assert.Equal(Vector3.one, sliceText.transform.localScale);
        session.Run("wait 3.5");
        Assert.Equal(GameManager.instance.streakScript.normalBGColor, UIManager.instance.streakUI.streakBG.color);

        // A miss after the streak must leave the shake stopped.
        session.Run("throw miss");
        Assert.False(shake.isPlaying);
    }

    [Fact]
    public void ACoinFliesToTheCounterAndTheSlicedHalvesGoAfterFourSeconds()
    {
        var session = Session.AtHome();
        session.Run("click PlayButton", "throw hit");
        // Only root objects whose names start with "Half" count, so children with such names are
        // left out.
        Rigidbody2D[] halves = Engine.Objects.Where(o => o.name.StartsWith("Half") && o.transform.parent == null).Select(o => o.GetComponent<Rigidbody2D>()).ToArray();
        Assert.Equal(2, halves.Length);
        // A zero sum means the two halves fly apart with equal and opposite velocities. The next
        // assert rules out the case where both are simply at rest.
        Assert.Equal(Vector2.zero, halves[0].velocity + halves[1].velocity);
        Assert.NotEqual(Vector2.zero, halves[1].velocity);

        session.Run("throw hit");
        // The first pooled coin is taken. It must be hidden after the flight and back at its
        // starting position, ready for reuse.
        Transform coin = EconomyManager.instance.coinsData.coinsList[0];
        Vector3 start = coin.position;
        Assert.True(coin.gameObject.activeSelf);

        session.Run("wait 1.5");
        Assert.False(coin.gameObject.activeSelf);
        Assert.Equal(start, coin.position);
        // 1.5 plus 3 seconds puts the run 4.5 seconds past the last throw, beyond the four seconds
        // the halves may stay.
        session.Run("wait 3");
        Assert.DoesNotContain(Engine.Objects, o => o.name.StartsWith("Half") && o.transform.parent == null);
    }

    [Fact]
    public void ObjectsEnableOrDisableOthersWhenTheyAreEnabledOrDisabled()
    {
        Session.AtHome();
        var target = new GameObject("Target");
        var enabler = new GameObject("Enabler");
        // Enabler and Disabler start inactive, so their enable behaviour is seen on the
        // SetActive(true) calls below rather than when the component is added.
        enabler.SetActive(false);
        enabler.AddComponent<EnableObjectOnEnable>().objectToEnable = target;
        var disabler = new GameObject("Disabler");
        disabler.SetActive(false);
        disabler.AddComponent<DisableObjectOnEnable>().objectToDisable = target;
        var leaver = new GameObject("Leaver");
        leaver.AddComponent<DisableObjectOnDisable>().objectToDisable = target;
        // Deactivating a DisableObjectOnDisable whose objectToDisable is unset must not throw, or
        // the test would fail here.
        new GameObject("Optional").AddComponent<DisableObjectOnDisable>().gameObject.SetActive(false);

        disabler.SetActive(true);
        Assert.False(target.activeSelf);
        enabler.SetActive(true);
        Assert.True(target.activeSelf);
        leaver.SetActive(false);
        Assert.False(target.activeSelf);
    }

    [Fact]
    public void ATriggerOfTheRightTagSpawnsParticlesPlaysItsSoundAndSlowsTimeOnce()
    {
        var session = Session.AtHome();
        var particles = new GameObject("Sparks");
        particles.SetActive(false);
        var trigger = new GameObject("Trap");
        trigger.AddComponent<AudioSource>();
        BoxCollider box = trigger.AddComponent<BoxCollider>();
        trigger.AddComponent<MeshRenderer>();
        var effect = trigger.AddComponent<EnableParticlesOnTrigger>();
        effect.particlesToSpawn = particles;
        effect.spawnPosition = trigger.transform;
        effect.clipToPlay = AudioClip.Placeholder("Boom", 0.5f);
        effect.tagToCompare = "Player";
        effect.disableMeshRenderer = true;
        effect.canInvokeEvents = true;
        bool invoked = false;
        effect.eventToInvoke.AddListener(() => invoked = true);
        session.Run("wait 0.1");
        var other = new GameObject("Other") { tag = "Untagged" }.AddComponent<BoxCollider>();
        var player = new GameObject("Hero") { tag = "Player" }.AddComponent<BoxCollider>();

        // A collider tagged "Untagged" must be ignored, so the box stays enabled.
        Engine.SendMessage(trigger, "OnTriggerEnter", other);
        Assert.True(box.enabled);
        string hit = session.Run(() => Engine.SendMessage(trigger, "OnTriggerEnter", player));

        Assert.Contains("[sound] Boom", hit);
        Assert.False(box.enabled);
        Assert.False(trigger.GetComponent<MeshRenderer>().enabled);
        Assert.True(invoked);
        // Time is slowed to 0.1 right after the hit and is back to 1 after the 1.2-second wait.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Single(Engine.Objects, o => o.name == "Sparks(Clone)");
        session.Run("wait 1.2");
        Assert.Equal(1f, Time.timeScale);
        session.Run("wait 3.2");
        // After 3.2 more seconds both the trap and its spawned particle clone must be gone.
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Trap" || o.name == "Sparks(Clone)");
    }

    [Fact]
    public void TheBoundaryLogsWhatTouchesIt()
    {
        var session = Session.AtHome();
        var log = new System.Collections.Generic.List<string>();
        // Debug.Log in the stub forwards to Engine.Log, so pointing it at the list's Add captures
        // every logged message.
        Engine.Log = log.Add;

        session.Run("click PlayButton", "throw miss");

        // The expected message joins the object's name, tag and layer number with no spaces before
        // "tag:" and "Layer:". Here that is a Knife object, Untagged, on layer 5.
        Assert.Contains("Triggered with: Knifetag: UntaggedLayer: 5", log);
    }
}
