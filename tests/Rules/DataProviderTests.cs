using System;
using System.IO;
using HamsterZombies.Model.Modes;
using HamsterZombies.Utils;
using Xunit;

namespace Tests.Rules;

public class DataProviderTests
{
    [Fact]
    public void DeserializeData_ReadsTheModes_ThrowsOnABrokenFile()
    {
        var provider = new DataProvider<GameModeModel[]>();
        // A unique temp name keeps runs from sharing a file; the finally block deletes it.
        var path = Path.Combine(Path.GetTempPath(), "ruletests-" + Guid.NewGuid().ToString("N") + ".json");
        GameModeModel[] Read(string json)
        {
            File.WriteAllText(path, json);
            // Each call overwrites the same file before reading it.
            return provider.DeserializeData(path);
        }
        try
        {
            var mode = Assert.Single(Read("[{\"Title\":\"Sprint\",\"Customs\":{\"Money\":250}}]"));
            Assert.Equal(("Sprint", 250UL), (mode.Title, mode.Customs.Money));

            Assert.ThrowsAny<Exception>(() => Read("[{\"Title\":\"Sprint\","));   // cut off
            Assert.ThrowsAny<Exception>(() => Read("{\"Title\":\"Sprint\"}"));    // one mode, not a list
        }
        finally
        {
            File.Delete(path);
        }
    }
}
