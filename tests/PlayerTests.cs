/*
 * Covers the player prefab: the water gun's spray and water use, refilling near a Refill-tagged
 * trigger, the limits of the water stock, movement, turning, crouching, and membership in
 * Enemy.players. Input comes from keys and axes held through Engine, and Frame is 0.02 s.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : World
{
    [Fact]
    public void WaterGunSpraysWhileFireIsHeldAndStopsWithoutWater()
    {
        var player = Spawned(Scenes.Player, Vector3.zero);
        var water = player.GetComponent<waterStock>();
        var spray = player.transform.Find("Weapon").GetComponent<ParticleSystem>();
        Engine.Hold(KeyCode.Mouse0, true);
        Engine.Run(0.5f);
        Assert.True(spray.isPlaying);
        // After half a second of firing, about half the water is left; the range allows for frame
        // timing.
        Assert.InRange(water.currentWater, 49, 53);
        Engine.Run(0.6f);
        Assert.Equal(0, water.currentWater);
        Assert.False(spray.isPlaying);
    }

    [Fact]
    public void WeaponStopsWhenReleasedOrDead()
    {
        var player = Spawned(Scenes.Player, Vector3.zero);
        var weapon = player.transform.Find("Weapon").GetComponent<WeaponController>();
        var spray = weapon.GetComponent<ParticleSystem>();
        Engine.Hold(KeyCode.Mouse0, true);
        Engine.Frame(Frame);
        Assert.True(spray.isPlaying);
        Engine.Hold(KeyCode.Mouse0, false);
        Engine.Frame(Frame);
        Assert.False(spray.isPlaying);

        // Once the weapon is dead, holding fire neither sprays nor uses water.
        weapon.dead = true;
        float water = player.GetComponent<waterStock>().currentWater;
        Engine.Hold(KeyCode.Mouse0, true);
        Engine.Run(0.2f);
        Assert.False(spray.isPlaying);
        Assert.Equal(water, player.GetComponent<waterStock>().currentWater);
    }

    [Fact]
    public void RefillAddsWaterEachFrameNearARefillPointUnlessDead()
    {
        var player = Spawned(Scenes.Player, Vector3.zero);
        var water = player.GetComponent<waterStock>();
        water.initialWater = 75;
        var refill = new GameObject("Refill") { tag = "Refill" };
        refill.AddComponent<SphereCollider>().isTrigger = true;
        refill.transform.position = new Vector3(0, 0, 1.4f);
        Engine.Frame(Frame);
        // Starting from 75 next to the trigger, the water rises by 10 each frame: 85, then 95,
        // then 105 capped at 100.
        Assert.Equal(85, water.currentWater);
        Engine.Run(2 * Frame);
        Assert.Equal(100, water.currentWater);

        water.currentWater = 50;
        player.GetComponent<waterRefill>().dead = true;
        Engine.Frame(Frame);
        Assert.Equal(50, water.currentWater);
    }

    [Fact]
    public void WaterStaysWithinItsBounds()
    {
        var water = Add<waterStock>();
        Engine.Frame(Frame);
        water.AddWater(30);
        Assert.Equal(100, water.currentWater);
        Assert.True(water.RemoveWater(100));
        water.AddWater(3);
        // Removing 100 empties the stock. After 3 are added, removing 5 is refused, and the stock
        // reads 0.
        Assert.False(water.RemoveWater(5));
        Assert.Equal(0, water.currentWater);
    }

    [Fact]
    public void PlayerMovesTurnsCrouchesAndIsATargetWhileAlive()
    {
        var player = Spawned(Scenes.Player, Vector3.zero);
        Engine.SetAxis("Vertical", 1);
        Engine.Run(1);
        Assert.Contains(player, Enemy.players);
        // Holding Vertical at 1 for one second moves the player 5 to 7 units along z.
        Assert.InRange(player.transform.position.z, 5, 7);

        Engine.SetAxis("Vertical", 0);
        Engine.SetAxis("Mouse X", 1);
        Engine.Run(0.5f);
        // Half a second of Mouse X at 1 gives a yaw of 40 to 60 degrees.
        Assert.InRange(player.transform.rotation.eulerAngles.y, 40, 60);
        Engine.Hold(KeyCode.LeftControl, true);
        Engine.Frame(Frame);
        Assert.True(player.GetComponent<PlayerStats>().isCrouching);

        // A frame after it is destroyed, the player is gone from Enemy.players.
        Object.Destroy(player);
        Engine.Frame(Frame);
        Assert.Empty(Enemy.players);
    }
}
