/*
 * Checks start-up behaviour through the SceneTest harness: the timed hand-over from the main menu
 * to pack select, EventManager subscribe and unsubscribe, EventWaiter's next-frame and timed
 * triggers, and the purchase line that analytics writes to the captured console.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class BuildTests : SceneTest
{
    [Fact]
    public void PlayOpensPackSelectOnceTheFadeEnds()
    {
        Start();
        Assert.Contains("[MainMenu] MAIN MENU", Host.Screen());
        Tap("Play");
        // Tap is used instead of Run so the halfway point of the transition can be seen: the main
        // menu is still up after 0.3 s and gone after another 0.3 s.
        Host.Wait(0.3f);
        Assert.True(Shown("MainMenu"));
        Host.Wait(0.3f);
        Assert.False(Shown("MainMenu"));
        Assert.Contains("[Beginner, First shapes, 0/3]", Host.Screen());
        Assert.Contains("[StarBar] 0", Host.Screen());
    }

    [Fact]
    public void EventManagerDeliversUntilStopListening()
    {
        Start();
        int heard = 0;
        UnityEngine.Events.UnityAction listener = () => heard++;
        EventManager.StartListening("Ping", listener);
        EventManager.TriggerEvent("Ping");
        // Triggering a name with no listeners must neither throw nor reach the Ping listener.
        EventManager.TriggerEvent("Nobody");
        EventManager.StopListening("Ping", listener);
        EventManager.TriggerEvent("Ping");
        // Only the first Ping counts, because the listener was removed before the second one.
        Assert.Equal(1, heard);
    }

    [Fact]
    public void EventWaiterFiresNextFrameAndAfterItsSeconds()
    {
        Start();
        int next = 0, later = 0;
        EventManager.StartListening("Next", () => next++);
        EventManager.StartListening("Later", () => later++);
        EventWaiter.Instance.TriggerEventNextFrame("Next");
        EventWaiter.Instance.TriggerEventAfterSeconds("Later", 1f);
        Assert.Equal(0, next);
        // A single frame is enough for the next-frame event, but not for the one-second event.
        Host.Wait(Host.FrameTime);
        Assert.Equal((1, 0), (next, later));
        // The total time is still under one second here, so the timed event must not have fired
        // yet.
        Host.Wait(0.9f);
        Assert.Equal(0, later);
        Host.Wait(1.2f);
        Assert.Equal((1, 1), (next, later));
    }

    [Fact]
    public void LogPurchaseSendsTheCurrencyAndValue()
    {
        // The invariant culture makes 4.99 print with a dot, so the expected string matches on any
        // machine; this test needs no scene, so it skips Start.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        FirebaseAnalyticsManager.LogPurchase(4.99, "USD");
        Assert.Contains("ecommerce_purchase currency=USD value=4.99", m_Console.ToString());
    }
}
