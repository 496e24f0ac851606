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
        Assert.InRange(water.currentWater, 49, 53);
        Engine.Run(0.6f);
        Assert.Equal(0, water.currentWater);
        Assert.False(spray.isPlaying);
    }
}
