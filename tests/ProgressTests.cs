/*
 * Checks that progress written through the booted DataManager is still there in a newly
 * constructed one. It also checks that a stored coin entry overwritten with another entry's value
 * reads as zero, and that the test helpers add currency while TestReset clears progress and some
 * PlayerPrefs. Each test boots a fresh engine first. Reload builds a second DataManager that can
 * only report what reached storage.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    /// <summary>
    /// This instance holds nothing in memory, so any value it reports after DataAllLoad must have
    /// come from storage.
    /// </summary>
    static DataManager Reload()
    {
        DataManager data = new DataManager();
        data.DataAllLoad();
        return data;
    }

    [Fact]
    public void ProgressWrittenOnTheDeviceIsReloaded()
    {
        TestScene.Boot();
        DataManager data = TestScene.Data;
        data.WriteUserData("myCoin", "1234");
        data.WriteUserData("myDia", "56");
        data.WriteUserData("currentlyCharacter", "2");
        data.WriteUserData("currentlyElevator", "3");
        data.WriteUserData("bestScore", "9000");
        data.WriteUserData("bestHeight", "320");
        data.WriteUserData("bestCombo", "45");
        data.WriteUserData("death", "7");
        data.WriteShopData(0, 1, "isSoldOut", "true");
        data.WriteCharacterData(1, "skillLevel", "3");
        data.WriteResourcesData(2, "skillLevel", "4");
        data.WriteCharacterData(1, "isNew", "true");
        data.WriteElevatorData(2, "isNew", "true");
        data.WritePetData(0, "isNew", "true");
        data.WritePlayerSettingsData(1, "currentCount", "3");

        DataManager reloaded = Reload();

        Assert.Equal(1234, reloaded.GetMyCoin);
        Assert.Equal(56, reloaded.GetMyDia);
        Assert.Equal(2, reloaded.GetCurrentlyCharacter);
        Assert.Equal(3, reloaded.GetCurrentlyElevator);
        // Grouped into arrays so one assertion compares the four records in order: score, height,
        // combo, deaths.
        Assert.Equal(new[] { 9000, 320, 45, 7 }, new[] { reloaded.GetBestScore, reloaded.GetBestHeight, reloaded.GetBestCombo, reloaded.GetDeath });
        Assert.True(reloaded.FindShopData(0, 1).isSoldOut);
        Assert.Equal(3, reloaded.FindCharacterData(1).GetSkillLevel);
        Assert.Equal(4, reloaded.FindResourcesData(2).skillLevel);
        Assert.True(reloaded.FindCharacterData(1).isNew);
        Assert.True(reloaded.FindElevatorData(2).isNew);
        Assert.True(reloaded.FindPetData(0).isNew);
        Assert.Equal(3, reloaded.FindPlayerSettingsData(1).currentCount);
    }

    [Fact]
    public void TamperedCoinAmountReadsZero()
    {
        TestScene.Boot();
        DataManager data = TestScene.Data;
        data.WriteUserData("myCoin", "500");
        // Gives the gem entry a stored value (100000 gems, per the last assertion) that can be
        // copied over the coin entry.
        data.TestGetDia();

        // A cheat copies the stored gem value over the stored coin value.
        string coinKey = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("MY_COIN")));
        string diaKey = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("MY_DIA")));
        // The coin entry is stored under the uppercase hex SHA-256 of its name, not under the name
        // itself; this confirms the test overwrites the real entry.
        Assert.True(PlayerPrefs.HasKey(coinKey));
        PlayerPrefs.SetString(coinKey, PlayerPrefs.GetString(diaKey));

        // Both the running instance and a fresh load read 0 coins, while the gem entry the value
        // came from still reads 100000.
        Assert.Equal(0, data.GetMyCoin);
        Assert.Equal(0, Reload().GetMyCoin);
        Assert.Equal(100000, Reload().GetMyDia);
    }

    [Fact]
    public void TestGetGoldAndDiaAddAndTestResetClearsProgress()
    {
        TestScene.Boot();
        DataManager data = TestScene.Data;
        data.WriteUserData("myCoin", "5");
        data.TestGetGold();
        data.TestGetDia();
        // The 5 written coins plus the 100000 that TestGetGold adds gives 100005.
        Assert.Equal(100005, Reload().GetMyCoin);
        Assert.Equal(100000, Reload().GetMyDia);

        data.WriteUserData("bestScore", "9000");
        data.WriteUserData("currentlyCharacter", "2");
        data.WriteShopData(0, 1, "isSoldOut", "true");
        PlayerPrefs.SetInt("TUTORIAL", 1);
        PlayerPrefs.SetFloat("SFX", 0.2f);
        data.TestReset();

        DataManager reloaded = Reload();
        Assert.Equal(0, reloaded.GetMyCoin);
        Assert.Equal(0, reloaded.GetMyDia);
        Assert.Equal(0, reloaded.GetBestScore);
        Assert.Equal(0, reloaded.GetCurrentlyCharacter);
        Assert.False(reloaded.FindShopData(0, 1).isSoldOut);
        // GetInt with a default of 1 returns 0 only while the key is stored with 0, so the
        // tutorial flag is reset to 0 rather than removed, whereas SFX is gone.
        Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL", 1));
        Assert.False(PlayerPrefs.HasKey("SFX"));
    }
}
