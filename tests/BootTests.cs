/*
 * Boots the game once and checks that each data table answers a lookup, that the local user is
 * signed in, that the rewarded-video placement is ready, and that boot logged no engine errors.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootLoadsEveryTableSignsInAndStartsAdsAndStore()
    {
        GameManager game = TestScene.Boot();
        DataManager data = game.m_DataManager;

        Assert.Equal("Edword", data.FindCharacterData(0).name);
        Assert.NotNull(data.FindElevatorData(4));
        Assert.NotNull(data.FindPetData(0));
        // A pet built straight from JSON, to check that its grade and desc are read from the
        // matching keys.
        DataPet pet = new DataPet(LitJson.JsonMapper.ToObject("{ \"index\": 1, \"type\": 2, \"grade\": 3, \"desc\": \"Follows the player\" }"));
        Assert.Equal(new object[] { 3, "Follows the player" }, new object[] { pet.grade, pet.desc });
        Assert.NotNull(data.FindSkillData(0, 3));
        Assert.NotNull(data.FindShopData(0, 0));
        Assert.NotNull(data.FindPlayerSettingsData(4));
        Assert.NotNull(data.FindBuffData(3));
        Assert.NotNull(data.FindETCData(5, 2));
        Assert.NotEmpty(data.FindCloudPopups());
        Assert.True(Social.localUser.authenticated);
        Assert.True(UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"));
        Assert.Empty(EngineHost.Errors);
    }
}
