using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void TitleTapOpensMenu()
    {
        Do("click StartPnl");
        Assert.Contains("草原 - 初级", Look("MainMenu"));
    }
}
