/// <summary>
/// Checks game data and text tables without starting the game. SaveVersion must tell the current
/// save format from an older and a future version string. Every SystemText key needs a non-empty
/// text that string.Format accepts with three arguments; a malformed placeholder would throw and
/// fail the test. ParseText maps a known key name to its text and returns other strings unchanged.
/// The AreaData table needs a row with a string name and weather type for every AreaName except
/// unknown.
/// </summary>
public class TextsAndResourcesTests
{
    [Fact]
    public void SaveVersionTellsOldFromNew()
    {
        Assert.True(new SaveVersion().IsNewSave5792);
        Assert.True(new SaveVersion().IsCurrentVersion);
        Assert.False(new SaveVersion("save201607200").IsNewSave5792);
        Assert.True(new SaveVersion("save201607200").IsVersionBefore201610070);
        Assert.False(new SaveVersion("save201610070").IsVersionBefore201610070);
        Assert.False(new SaveVersion("save209912310").IsCurrentVersion);
    }

    [Fact]
    public void SystemTextsFormatWithTheirArguments()
    {
        foreach (SystemText key in Enum.GetValues(typeof(SystemText)))
        {
            Assert.False(string.IsNullOrEmpty(key.GetText()), key.ToString());
            string.Format(key.GetText(), 1, 2, 3);
        }
        Assert.Contains("Harvest", string.Format(SystemTextExt.GetText(SystemText.TelopCancelEvent), "Harvest"));
        Assert.Equal("Heal", SkillType.Heal.GetEffectValueText());
        Assert.Equal(SystemText.RankFormat.GetText(), SystemTextLabel.ParseText("RankFormat"));
        Assert.Equal("{0} left", SystemTextLabel.ParseText("{0} left"));
    }

    [Fact]
    public void EveryAreaHasAnAreaDataRow()
    {
        Dictionary<string, object> table = ResourceLoad.Json("AreaData" + LanguageSettings.ResourceFooter);
        foreach (AreaName area in Enum.GetValues(typeof(AreaName)))
        {
            if (area == AreaName.unknown)
            {
                continue;
            }
            Assert.True(table.ContainsKey(area.ToString()), area.ToString());
            var row = (Dictionary<string, object>)table[area.ToString()];
            Assert.IsType<string>(row["name"]);
            Assert.IsType<string>(row["WeatherType"]);
        }
        Assert.Equal("3000000", ((Dictionary<string, object>)table["area_fountain_1_1_1"])["price"]);
    }
}
