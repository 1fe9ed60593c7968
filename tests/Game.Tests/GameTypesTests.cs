/*
 * Checks three rules that battle and shop code rely on: which side a weapon may hit, which ratio
 * class a screen size falls into, and that the tutorial name constants match the tutorial table.
 * The constructor resets the engine and the game's statics, so each test starts with no objects
 * left from another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Behaviours of the game types that the battle and shop jobs rest on.
public class GameTypesTests
{
    public GameTypesTests() { Fresh.Engine(); }

    [Fact]
    public void CanCollisionWithLetsAWeaponHurtOnlyTheOtherSide()
    {
        PlayerLogicManager player = null;
        EnemyController enemy = null;
        Sword sword = null, ownerless = null;
        WeaponBase claw = null;
        EngineHost.Build(() =>
        {
            player = new GameObject("Player").AddComponent<PlayerLogicManager>();
            enemy = new GameObject("skeleton(Clone)").AddComponent<EnemyController>();
            sword = EngineHost.Child(player.gameObject, "blade").AddComponent<Sword>();
            sword.Owner = player;
            claw = EngineHost.Child(enemy.gameObject, "claw").AddComponent<WeaponBase>();
            claw.Owner = enemy;
            ownerless = new GameObject("loose").AddComponent<Sword>();
        });
        // A weapon with an owner hits only the type that is not its owner's: the player's sword
        // hits the enemy type, and the enemy's claw hits the player type. The sword with no owner
        // hits neither.
        Assert.True(sword.CanCollisionWith(enemy.ObjectType));
        Assert.False(sword.CanCollisionWith(player.ObjectType));
        Assert.True(claw.CanCollisionWith(player.ObjectType));
        Assert.False(claw.CanCollisionWith(enemy.ObjectType));
        Assert.False(ownerless.CanCollisionWith(enemy.ObjectType));
    }

    [Fact]
    public void ScreenRatioClassesFollowTheScreenShape()
    {
        // Portrait and landscape sizes of one shape get the same class, as 960x640 and 640x960
        // both do. A 2:1 screen such as 1440x720 matches none of the named shapes and is classed
        // RARE.
        var screens = new (int w, int h, UIUtils.ScreenRatio ratio)[] {
            (960, 640, UIUtils.ScreenRatio.THREE_TWO), (640, 960, UIUtils.ScreenRatio.THREE_TWO),
            (1136, 640, UIUtils.ScreenRatio.SIXTEEN_NINE), (2048, 1536, UIUtils.ScreenRatio.FOUR_THREE),
            (800, 480, UIUtils.ScreenRatio.FIVE_THREE), (1280, 800, UIUtils.ScreenRatio.EIGHT_FIVE),
            (1440, 720, UIUtils.ScreenRatio.RARE) };
        foreach (var s in screens)
        {
            EngineHost.SetScreen(s.w, s.h);
            Assert.Equal(s.ratio, UIUtils.GetScreenRatioIndex());
        }
    }

    [Fact]
    public void TutorialNamesAreTheTutorialTableNames()
    {
        // Reflection reads each public static field of TutorialName as a string. Both lists are
        // sorted, so the check compares membership and not declaration order.
        var names = typeof(TutorialName).GetFields().Select(f => (string)f.GetValue(null)).OrderBy(n => n);
        Assert.Equal(names, ShopData.Instance.GetTutorialList().Keys.OrderBy(n => n));
    }
}
