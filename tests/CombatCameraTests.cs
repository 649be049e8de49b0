using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CombatCameraTests
{
    [Fact]
    public void EnlargeThenNormalReturnsToAwakeSize()
    {
        Screens.Open("combat", null);
        Camera cam = GameObject.Find("CombatCamera").camera;
        Assert.False(cam.GetComponent<MotionBlur>().enabled);
        CombatCameraSizeCtr.Enlarge(0.5f);
        Shell.Wait(1f);
        Assert.Equal(6.5f, cam.orthographicSize);
        CombatCameraSizeCtr.Normal(0.5f);
        Shell.Wait(0.25f);
        // Halfway through the 0.5 s return, the size must lie strictly between 6.5 and 3.75, so
        // the change is eased rather than snapped.
        Assert.True(cam.orthographicSize > 3.75f && cam.orthographicSize < 6.5f);
        Shell.Wait(1f);
        Assert.Equal(3.75f, cam.orthographicSize);
    }
}
