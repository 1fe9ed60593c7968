/*
 * Runs engine scripts, mostly one at a time, on the host's frames and checks their effect after a
 * counted number of frames. Objects are made either by Fresh.Add or inside EngineHost.Build. The
 * frame counts fit 30 frames a second: one frame at speed -300 moves a building by 10, and a
 * one-second delay ends between frames 25 and 35.
 */
using UnityEngine;
using Xunit;

// Jobs of the scripts that need the engine alone, each run by the stand-in's frames.
public class EngineJobsTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts on a fresh engine.
    /// </summary>
    public EngineJobsTests() { Fresh.Engine(); }

    [Fact]
    public void AutoHideHidesItsObjectAfterItsDelay()
    {
        AutoHide hide = Fresh.Add<AutoHide>("Tip");
        hide.delayTime = 1f;
        hide.transform.localPosition = new Vector3(5, 5, 5);
        // The 1 s delay has not passed after 25 frames and has after 35; hiding also resets the
        // local position to zero.
        EngineHost.Step(25);
        Assert.True(hide.gameObject.activeSelf);
        EngineHost.Step(10);
        Assert.False(hide.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, hide.transform.localPosition);
    }

    [Fact]
    public void WaitSecondHideHidesAfterItsTime()
    {
        WaitSecondHide hide = Fresh.Add<WaitSecondHide>("Panel");
        hide.HideTime = 2f;
        // With the 2 s delay, the panel is still shown at 55 frames and hidden by 65.
        EngineHost.Step(55);
        Assert.True(hide.gameObject.activeSelf);
        EngineHost.Step(10);
        Assert.False(hide.gameObject.activeSelf);
    }

    [Fact]
    public void SlowBuildingMovingMovesTheFrontBuildingAndWrapsTheOther()
    {
        SlowBuildingMoving move = null;
        EngineHost.Build(() =>
        {
            move = new GameObject("City").AddComponent<SlowBuildingMoving>();
            move.buiding1 = new GameObject("b1");
            move.buiding2 = new GameObject("b2");
            move.Speed = -300f;
            move.left = -1600f;
            move.positionx = 1400f;
            // Building 1 starts at 0 and building 2 at 1502, so the two are 1502 apart.
            move.buiding2.transform.localPosition = new Vector3(1502, 0, 0);
        });
        EngineHost.Step(1);
        // One frame at speed -300 moves each building by -10: from 0 to -10 and from 1502 to 1492.
        Assert.Equal(-10f, move.buiding1.transform.localPosition.x, 2);
        Assert.Equal(1492f, move.buiding2.transform.localPosition.x, 2);
        // building 2 is now in front; when it passes `left` it is put back at positionx
        move.buiding1.transform.localPosition = new Vector3(2000, 0, 0);
        move.buiding2.transform.localPosition = new Vector3(-1700, 0, 0);
        EngineHost.Step(1);
        // Building 2 passed left (-1700 < -1600), so it is put at 1400 and moved to 1390. Building
        // 1 follows it 1502 behind, at 2892, whatever its own 2000 was.
        Assert.Equal(1400f - 10f, move.buiding2.transform.localPosition.x, 2);
        Assert.Equal(1390f + 1502f, move.buiding1.transform.localPosition.x, 2);
    }

    [Fact]
    public void ShowHideFadesTheRendererInAndOut()
    {
        ShowHide fade = null;
        EngineHost.Build(() =>
        {
            GameObject go = new GameObject("Sign");
            go.AddComponent<Renderer>().material = new Material();
            fade = go.AddComponent<ShowHide>();
        });
        fade.Show();
        EngineHost.Step(5);
        // Five frames of Show bring alpha to 0.5; ten frames of Hide then bring it to 0.8.
        Assert.Equal(0.5f, fade.renderer.material.color.a, 3);
        fade.Hide();
        EngineHost.Step(10);
        Assert.Equal(0.8f, fade.renderer.material.color.a, 3);
    }

    [Fact]
    public void DestroyUnderMapDestroysEnemiesOnly()
    {
        GameObject floor = null, enemy = null, player = null;
        EngineHost.Build(() =>
        {
            floor = new GameObject("KillVolume");
            floor.AddComponent<BoxCollider>().isTrigger = true;
            floor.AddComponent<DestroyUnderMap>();
            enemy = new GameObject("skeleton(Clone)") { tag = "Enemy" };
            enemy.AddComponent<CharacterController>();
            player = new GameObject("Player");
            player.AddComponent<CharacterController>();
        });
        // Both objects touch the volume, but only the one tagged Enemy is destroyed; a destroyed
        // object compares equal to null.
        EngineHost.Contact(floor, player);
        EngineHost.Contact(floor, enemy);
        EngineHost.Step(1);
        Assert.True(enemy == null);
        Assert.False(player == null);
    }

    [Fact]
    public void AnimationSpeedSetsItsClipsSpeed()
    {
        AnimationSpeed speed = null;
        EngineHost.Build(() =>
        {
            GameObject go = new GameObject("Effect");
            Animation anim = go.AddComponent<Animation>();
            anim.AddClip(new AnimationClip { name = "spin", length = 1f }, "spin");
            speed = go.AddComponent<AnimationSpeed>();
            speed.animationTarget = anim;
            speed.speed = 0.5f;
        });
        EngineHost.Step(1);
        // The speed is applied to the clip within the first frame.
        Assert.Equal(0.5f, speed.animationTarget["spin"].speed);
    }

    [Fact]
    public void HudunFollowPlayerKeepsItsObjectOnThePlayer()
    {
        Play.Start();
        Play.Until("HunterSpace");
        HudunFollowPlayer shield = Fresh.Add<HudunFollowPlayer>("hudun");
        PlayerLogicManager.Instance().transform.position = new Vector3(3, 0, 4);
        EngineHost.Step(1);
        // One frame places the shield at the player's position.
        Assert.Equal(new Vector3(3, 0, 4), shield.transform.position);
    }

    [Fact]
    public void CreateBombFliesForwardDropsItsBombAfterOneAndAHalfSecondsAndGoes()
    {
        GameObject bomb = EngineHost.Prefab("bomb");
        CreateBomb thrower = null;
        EngineHost.Build(() => (thrower = new GameObject("Thrower").AddComponent<CreateBomb>()).bomb = bomb);
        EngineHost.Step(30);
        // After 30 frames the thrower has moved 3 along z. By frame 46 it is gone and its bomb
        // sits at about 4.5, and the bomb itself is destroyed within 91 more frames.
        Assert.Equal(3f, thrower.transform.position.z, 2);
        EngineHost.Step(16);
        Assert.True(thrower == null);
        GameObject dropped = GameObject.Find("bomb(Clone)");
        Assert.Equal(4.5f, dropped.transform.position.z, 1);
        EngineHost.Step(91);
        Assert.True(dropped == null);
    }
}
