using Xunit;

namespace JaltaVia.Tests
{
    public class StartTests : GameTest
    {
        public StartTests(GameFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void StartShowsMainMenuWithDefaultsFromStorageDevice()
        {
            Assert.Equal(new[] { "New Game", "Unlock Full Game", "High Scores", "Options", "Help", "Credits", "Exit" }, Fixture.StartMenu);
            Assert.True(MyStorageDevice.Device.IsConnected);
            Assert.StartsWith(GameFixture.DataFolder, MyStorageDevice.Device.OpenContainer(Texts.GameName).Path);
            Assert.Equal("Background16", Fixture.StartOptions.BackgroundFileName);
            Assert.Equal("Back4", Fixture.StartOptions.CardBackFileName);
            Assert.Equal(Constants.TotalVolumeBars, Fixture.StartOptions.SoundVolumeBars);
            Assert.Equal(Constants.TotalVolumeBars, Fixture.StartOptions.MusicVolumeBars);
            Assert.Equal(3, Fixture.StartHighScores.Count);
            Assert.All(Fixture.StartHighScores, list => Assert.Empty(list));
            Assert.Equal("Song1", Fixture.StartSong);
        }
    }
}
