/*
 * Tests the default trackable event handler: a status reported by scene.trackable enables or
 * disables every Renderer, Collider and Canvas under scene.target, and the found or lost line goes
 * to the captured log.
 */
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

public class TrackingTests : SceneTest
{
    /// <summary>
    /// Includes inactive children and returns the distinct enabled flags, so { false } means every
    /// part is off and { true } means every part is on.
    /// </summary>
    private bool[] Enabled() => scene.target.GetComponentsInChildren<Behaviour>(true).Where(part => part is Renderer || part is Collider || part is Canvas).Select(part => part.enabled).Distinct().ToArray();

    [Fact]
    public void Tracking_FoundShowsAndLostHidesEverythingUnderTheTarget()
    {
        scene.trackable.ReportStatus(TrackableBehaviour.Status.TRACKED);
        Assert.Contains("Trackable RainShadowMap found", log.ToString());
        scene.trackable.ReportStatus(TrackableBehaviour.Status.NO_POSE);
        Assert.Contains("Trackable RainShadowMap lost", log.ToString());
        Assert.Equal(new[] { false }, Enabled());
    }

    [Theory]
    [InlineData(TrackableBehaviour.Status.DETECTED)]
    [InlineData(TrackableBehaviour.Status.TRACKED)]
    [InlineData(TrackableBehaviour.Status.EXTENDED_TRACKED)]
    public void Tracking_EachFoundStatusEnablesAllIncludingInactiveChildren(TrackableBehaviour.Status status)
    {
        // The NO_POSE report first hides everything, so enabling afterwards has to come from the
        // found status.
        scene.trackable.ReportStatus(TrackableBehaviour.Status.NO_POSE);
        scene.trackable.ReportStatus(status);
        Assert.Equal(new[] { true }, Enabled());
        Assert.True(scene.buttons.theMap.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void Tracking_LostFromDetected_HidesWithoutTheLostLine()
    {
        scene.trackable.ReportStatus(TrackableBehaviour.Status.DETECTED);
        scene.trackable.ReportStatus(TrackableBehaviour.Status.NO_POSE);
        Assert.Equal(new[] { false }, Enabled());
        // When tracking falls back from DETECTED, the parts are hidden but no lost line is
        // written.
        Assert.DoesNotContain("lost", log.ToString());
    }

    [Fact]
    public void Tracking_AfterOnDestroy_NoMoreCalls()
    {
        scene.trackable.ReportStatus(TrackableBehaviour.Status.NO_POSE);
        // Once the handler is destroyed, later status reports no longer reach it.
        Object.Destroy(scene.handler);
        scene.trackable.ReportStatus(TrackableBehaviour.Status.TRACKED);
        Assert.Equal(new[] { false }, Enabled());
        Assert.DoesNotContain("found", log.ToString());
    }

    [Fact]
    public void Tracking_HandlerWithoutTrackableBehaviour_DoesNothing()
    {
        // This handler has no TrackableBehaviour on its object, so status reports leave its own
        // Renderer enabled.
        var loose = new GameObject("Loose", typeof(DefaultTrackableEventHandler), typeof(Renderer));
        Engine.Frame();
        scene.trackable.ReportStatus(TrackableBehaviour.Status.NO_POSE);
        Assert.True(loose.GetComponent<Renderer>().enabled);
        Object.Destroy(loose);
    }
}
