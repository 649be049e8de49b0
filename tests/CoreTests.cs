/*
 * Tests two core services directly. The first is Dbase: slash-path queries, defaults, deletion and
 * trigger callbacks on a parsed LPC mapping. The second is the Coroutine dispatcher: frame and
 * millisecond waits, an end callback, and stopping when the owning GameObject is destroyed. Steps
 * records Time.time at each resume so the waits can be measured.
 */
using System.Collections;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void DbasePathsDefaultsDeleteAndTriggers()
    {
        // Paths split on "/", and the numeric segment "7" reaches the integer key 7 in the inner
        // mapping.
        Dbase db = new Dbase(LPCRestoreString.RestoreFromString("([ \"a\" : ([ \"b\" : 3, 7 : \"x\" ]) ])").AsMapping);
        Assert.Equal(3, db.Query<int>("a/b"));
        Assert.Equal("x", db.Query<string>("a/7"));
        Assert.Equal(9, db.Query<int>("a/c", 9));
        // Querying below a leaf (b holds the int 3) returns null rather than throwing.
        Assert.Null(db.Query("a/b/c"));
        string fired = null;
        // The trigger "t" watches field "n". Setting "n/m" underneath it calls back with "n" as
        // its first argument.
        db.RegisterTriggerField("t", new string[] { "n" }, delegate(object para, object[] list) { fired = (string)para; });
        db.Set("n/m", LPCValueFactory.Create(1));
        Assert.Equal("n", fired);
        Assert.Equal(1, db.Query<int>("n/m"));
        db.RemoveTriggerField("t");
        fired = null;
        // After RemoveTriggerField the delete runs without a callback.
        db.Delete("n/m");
        Assert.Null(fired);
        Assert.Null(db.Query("n/m"));
    }

    private static IEnumerator Steps(System.Collections.Generic.List<float> at)
    {
        at.Add(Time.time);
        yield return null;
        at.Add(Time.time);
        yield return new WaitForMSeconds(500);
        at.Add(Time.time);
    }

    [Fact]
    public void CoroutineWaitsAFrameThenMillisecondsAndStopsWithItsOwner()
    {
        // Reset clears earlier coroutines and timing, so the recorded times start fresh.
        Host.Reset();
        System.Collections.Generic.List<float> at = new System.Collections.Generic.List<float>();
        bool ended = false;
        // The coroutine runs up to its first yield during DispatchService, which is why one time
        // is recorded immediately.
        Coroutine.DispatchService(Steps(at), null, delegate() { ended = true; });
        Assert.Single(at);
        Shell.Wait(0.45f);
        Assert.Equal(2, at.Count);
        Assert.False(ended);
        Shell.Wait(0.2f);
        Assert.Equal(3, at.Count);
        // The 500 ms wait is measured in game time, and at least half a second passes between the
        // second and third resume.
        Assert.True(at[2] - at[1] >= 0.5f);
        Assert.True(ended);
        GameObject owner = new GameObject("owner");
        at.Clear();
        Coroutine.DispatchService(Steps(at), owner);
        // Destroying the owner stops the coroutine, so only the synchronous first record remains
        // after a full second.
        Object.DestroyImmediate(owner);
        Shell.Wait(1f);
        Assert.Single(at);
    }
}
