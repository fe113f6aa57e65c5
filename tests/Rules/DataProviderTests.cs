using System;
using System.IO;
using HamsterZombies.Model.Modes;
using HamsterZombies.Utils;
using Xunit;

namespace Tests.Rules
{
    public class DataProviderTests
    {
        [Fact]
        public void DeserializeData_ReadsTheModes_ThrowsOnABrokenFile()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ruletests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string Write(string name, string json)
                {
                    var path = Path.Combine(folder, name);
                    File.WriteAllText(path, json);
                    return path;
                }
                var provider = new DataProvider<GameModeModel[]>();

                var modes = provider.DeserializeData(Write("good.json", "[{\"Title\":\"Sprint\",\"Customs\":{\"Money\":250}}]"));
                Assert.Equal("Sprint", Assert.Single(modes).Title);
                Assert.Equal(250UL, modes[0].Customs.Money);

                Assert.ThrowsAny<Exception>(() => provider.DeserializeData(Write("cut.json", "[{\"Title\":\"Sprint\",")));
                Assert.ThrowsAny<Exception>(() => provider.DeserializeData(Write("shape.json", "{\"Title\":\"Sprint\"}")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
