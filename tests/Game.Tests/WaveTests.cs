using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WaveTests
    {
        [Fact]
        public void WaveInfoSplitsThePowerIntoQuotasAndABossEveryFifthWave()
        {
            Engine.Reset();
            var gm = new GameObject("GameManager").AddComponent<GameManager>();
            gm.wavecurrent.power = 100f;
            gm.wavecurrent.waveindex = 10;
            Wave w = gm.WaveInfo(gm.wavecurrent);
            Assert.Equal(40, (int)w.minion);
            Assert.Equal(12, (int)w.major);
            Assert.Equal(12, (int)w.fly);
            Assert.Equal(2, (int)w.miniboss);
            Assert.Equal(1, (int)w.boss);
            Assert.Equal(67, (int)w.sum);
            gm.wavecurrent.waveindex = 11;
            Assert.Equal(0, (int)gm.WaveInfo(gm.wavecurrent).boss);
        }
    }
}
