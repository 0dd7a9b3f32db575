using AlriLin.Audio;
using AlriLin.DI;
using Xunit;

namespace AlriLin.Tests
{
    public class DiTests : EngineTest
    {
        [Fact]
        public void J01_BindToManager_CreatesOneManagerUnderTheRoot_AndReturnsItAgain()
        {
            var sound = Container.BindToManager<Sound>();

            Assert.Equal("Sound (AG)", sound.name);
            Assert.Equal("DontDestroyedManager (AG)", sound.transform.parent.name);
            Assert.Same(sound, this.GetManager<Sound>());
        }
    }
}
