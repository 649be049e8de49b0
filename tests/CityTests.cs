using Logic;
using UnityEngine;
using Xunit;

public class CityTests
{
    private static string Pos(string path)
    {
        return Shell.Find(path).transform.position.ToString();
    }

    [Fact]
    public void CameraFollowsThePlayerInTheRoomsMapAndTakesTheOtherCamerasAlong()
    {
        Screens.Open("city", null);
        Shell.Wait(1f);
        Assert.Equal("(768, 416, 0)", Pos("相机"));
        Terrain.mapId = -1;
        Shell.Run("call 玩家 ModelMoveCtr.MoveTo 600 450");
        Shell.Wait(0.5f);
        Assert.Equal("(768, 416, 0)", Pos("相机"));
        Assert.Equal(3, Shell.Find("相机").GetComponent<FollowControllerInCity>().otherCameras.Length);
        Assert.Equal(Pos("相机"), Pos("背景相机"));
        Assert.Equal(Pos("相机"), Pos("模型/模态相机"));
    }

    [Theory]
    [InlineData(100, 60, 100, 100, RuntimePlatform.WindowsPlayer, "(512, 384, 0)")]
    [InlineData(100, 60, 5000, 5000, RuntimePlatform.WindowsPlayer, "(1088, 576, 0)")]
    [InlineData(10, 10, 5000, 5000, RuntimePlatform.WindowsPlayer, "(512, 384, 0)")]
    [InlineData(100, 60, 5000, 5000, RuntimePlatform.Android, "(5000, 5000, 0)")]
    public void CameraIsClampedToTheMapExceptOnPhones(int w, int h, float x, float y, RuntimePlatform platform, string expected)
    {
        Screens.Open("city", null);
        Terrain.mapId = 1;
        Terrain.width = w;
        Terrain.height = h;
        Application.platform = platform;
        Shell.Find("玩家").transform.position = new Vector3(x, y, 0f);
        Shell.Wait(0.05f);
        Application.platform = RuntimePlatform.WindowsPlayer;
        Assert.Equal(expected, Pos("相机"));
    }

    [Fact]
    public void NpcsOfTheRoomLoadOnceTheMapIsInitialisedWithModelAndDirection()
    {
        Screens.Open("city", null);
        Shell.Wait(1f);
        Assert.NotNull(Shell.Find("新界面/ui_PhoneNpcButton(Clone)"));
        Assert.Equal("(0, 45, 0)", CharModel.FindModel("n1").transform.localEulerAngles.ToString());
        GameObject guard = CharModel.FindModel("n2");
        Assert.Equal("npc_guard(Clone)", guard.name);
        Assert.Equal("(0, 180, 0)", guard.transform.localEulerAngles.ToString());
        Assert.Equal("NPC", guard.transform.parent.parent.name);
        Assert.Null(CharModel.FindModel("n3"));
    }

    [Fact]
    public void AppearingNpcIsQueuedTillThePlayerStopsAndOneThatLeavesIsQueuedOut()
    {
        Screens.Open("city", null);
        Shell.Wait(3f);
        Shell.Run("call 玩家 ModelMoveCtr.MoveTo 1300 500");
        Shell.Run("msg MSG_APPEAR ([ \"rid\" : \"n4\", \"type\" : \"npc\", \"class_id\" : 30002, \"rno\" : 70011, \"direction\" : 1 ])");
        Shell.Run("msg MSG_APPEAR ([ \"rid\" : \"n5\", \"type\" : \"npc\", \"class_id\" : 30002, \"rno\" : 70011, \"direction\" : 5 ])");
        Shell.Run("msg MSG_DISAPPEAR ([ \"rid\" : \"n4\" ])");
        Assert.Null(Rid.FindObjectByRid("n4"));
        Shell.Wait(1f);
        Assert.Null(CharModel.FindModel("n5"));
        Shell.Wait(2f);
        Assert.Equal("(0, 135, 0)", CharModel.FindModel("n5").transform.localEulerAngles.ToString());
        Assert.Null(CharModel.FindModel("n4"));
    }

    [Fact]
    public void SmallMemoryKeepsAHiddenTempModelAndGappModeHidesSensitiveNpcs()
    {
        PhoneCache.memSize = 512;
        Screens.Open("city", null);
        Shell.Wait(1f);
        PhoneCache.memSize = 2048;
        Assert.Equal("temp_model(Clone)", CharModel.FindModel("n1").name);
        Assert.False(CharModel.FindModel("n1").activeInHierarchy);
        OptionM.gappMode = true;
        Screens.Open("city", null);
        Shell.Wait(1f);
        OptionM.gappMode = false;
        Assert.Equal("npc_statue(Clone)", CharModel.FindModel("n1").name);
        Assert.False(CharModel.FindModel("n1").activeInHierarchy);
    }

    [Fact]
    public void RankStatueShowsTheGodStyleHalfIconAtTheRowOffsets()
    {
        Screens.Open("city", null);
        Shell.Wait(1f);
        GameObject statue = CharModel.FindModel("n1");
        BoxCollider box = statue.GetComponent<BoxCollider>();
        Assert.Equal("(1.2, 2.6, 0.8)", box.size.ToString());
        Assert.Equal("(0, 1.3, -0.25)", box.center.ToString());
        Assert.Equal("(-0.15, 0, 0.1)", statue.transform.Find("ep_shadow(Clone)").localPosition.ToString());
        Assert.Null(statue.transform.Find("weapon").GetComponent<SkinnedMeshRenderer>());
        Transform body = statue.transform.Find("body");
        Assert.Null(body.GetComponent<SkinnedMeshRenderer>());
        Assert.Equal("monsterhalficon_1003", body.GetComponent<UITexture>().mainTexture.name);
        Assert.Equal(1f, body.GetComponent<UITexture>().alpha);
        Assert.Equal("(0, 1.8, -0.05)", body.localPosition.ToString());
        Assert.Equal("(2.4, 3.2, 1)", body.localScale.ToString());
        Assert.Equal("(90, 138, 0)", body.localEulerAngles.ToString());
    }
}
