using System.Collections;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

public class MapTests
{
    [Fact]
    public void InitAndLeaveSetBInitAndDestroyingTheMapLeavesIt()
    {
        Screens.Open("city", null);
        Assert.True(Map.Init());
        Assert.True(Map.bInit);
        Object.Destroy(GameObject.Find("地图"));
        Host.RunFrame();
        Assert.False(Map.bInit);
    }

    [Fact]
    public void TextureShowsAtAlphaAndHides()
    {
        Screens.Open("city", null);
        GameObject go = Shell.Find("地图/地图贴图");
        go.GetComponent<MapTextureLoader>().alpha = 0.5f;
        go.GetComponent<MapTextureLoader>().Show();
        Assert.True(go.activeInHierarchy);
        Shell.Wait(0.1f);
        Assert.Equal("city", go.GetComponent<UITexture>().mainTexture.name);
        Assert.Equal(0.5f, go.GetComponent<UITexture>().alpha);
        go.GetComponent<MapTextureLoader>().Hide();
        Assert.Null(go.GetComponent<UITexture>().mainTexture);
        Assert.False(go.activeInHierarchy);
    }

    [Theory]
    [InlineData("")]
    [InlineData("Textures/map/none")]
    public void TextureWithoutFileShowsNothing(string path)
    {
        Screens.Open("city", null);
        GameObject go = Shell.Find("地图/地图贴图");
        go.GetComponent<MapTextureLoader>().path = path;
        go.GetComponent<MapTextureLoader>().Show();
        Shell.Wait(0.1f);
        Assert.Null(go.GetComponent<UITexture>().mainTexture);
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
        Object.DestroyImmediate(restored.gameObject);
        GameObject placed = new GameObject("火");
        placed.transform.parent = editor.transform;
        placed.AddComponent<InstanceEffectPath>().path = "EffectPrefabs/ep_map_fire";
        placed.transform.localPosition = new Vector3(1f, 2.5f, 3f);
        editor.GetComponent<MapEffectEditor>().Save();
        Assert.Equal(new string[] { "EffectPrefabs/ep_map_fire|1&2.5&3|0&0&0|1&1&1" }, editor.GetComponent<MapEffectEditor>().effects);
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
