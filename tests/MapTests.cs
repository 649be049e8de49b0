/*
 * Opens the city screen and checks the map parts. The terrain size and the Map init flag are set
 * on open. MapTextureLoader shows a texture at a set alpha and hides it, and leaves alpha at 0
 * when the file is missing. MapEffectEditor restores saved effects and writes them back. Login
 * fills ME and the Rid registry.
 */
using System.Collections;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

public class MapTests
{
    [Fact]
    public void TheRoomsMapSetsTheTerrainAndStartsTheMapAndDestroyingTheMapLeavesIt()
    {
        Screens.Open("city", null);
        Assert.Equal(new int[] { 4, 80, 50 }, new int[] { Terrain.mapId, Terrain.width, Terrain.height });
        Assert.True(Map.bInit);
        // Destroying the map object through the shell clears Map.bInit.
        Shell.Run("call UnityEngine.Object.Destroy 地图");
        Assert.False(Map.bInit);
    }

    [Fact]
    public void TextureShowsAtAlphaAndHides()
    {
        Screens.Open("city", null);
        GameObject go = Shell.Find("地图/地图贴图");
        // The alpha must be set before Show. The texture loads on a later frame, hence the wait.
        go.GetComponent<MapTextureLoader>().alpha = 0.5f;
        go.GetComponent<MapTextureLoader>().Show();
        Assert.True(go.activeInHierarchy);
        Shell.Wait(0.1f);
        Assert.Equal("city", go.GetComponent<UITexture>().mainTexture.name);
        Assert.Equal(0.5f, go.GetComponent<UITexture>().alpha);
        go.GetComponent<MapTextureLoader>().Hide();
        // Hide drops the texture as well as deactivating the object.
        Assert.Null(go.GetComponent<UITexture>().mainTexture);
        Assert.False(go.activeInHierarchy);
    }

    [Fact]
    public void TextureWithoutFileShowsNothing()
    {
        Screens.Open("city", null);
        GameObject go = Shell.Find("地图/地图贴图");
        go.GetComponent<MapTextureLoader>().path = "Textures/map/none";
        go.GetComponent<MapTextureLoader>().Show();
        Shell.Wait(0.1f);
        Assert.Null(go.GetComponent<UITexture>().mainTexture);
        // A missing file leaves alpha at 0 rather than the configured value.
        Assert.Equal(0f, go.GetComponent<UITexture>().alpha);
    }

    [Fact]
    public void EffectsSavedComeBackAtStart()
    {
        Screens.Open("city", null);
        GameObject editor = Shell.Find("地图/地图特效");
        Shell.Wait(0.1f);
        Transform restored = editor.transform.GetChild(0);
        Assert.Equal(new Vector3(1.5f, 0f, -2f), restored.localPosition);
        Assert.Equal(new Vector3(0f, 90f, 0f), restored.localEulerAngles);
        Assert.Equal(new Vector3(2f, 2f, 2f), restored.localScale);
        restored.localPosition = new Vector3(1f, 2.5f, 3f);
        editor.GetComponent<MapEffectEditor>().Save();
        // Each effect saves as its prefab path, then position, rotation and scale, with fields
        // split by "|" and components by "&". The moved position 1, 2.5, 3 appears as the second
        // field. Saving also removes the spawned children.
        Assert.Equal(new string[] { "EffectPrefabs/ep_map_fire|1&2.5&3|0&90&0|2&2&2" }, editor.GetComponent<MapEffectEditor>().effects);
        Assert.Equal(0, editor.transform.childCount);
    }

    [Fact]
    public void LoginBringsTheSaveIntoTheClient()
    {
        Screens.Open("city", null);
        Assert.True(ME.isInGame);
        Assert.Equal("u1", ME.GetRid());
        Assert.Equal(25, ME.user.QueryAttrib("level"));
        Assert.Equal("铁剑", Rid.FindObjectByRid("i1").GetName());
    }
}
