using System.Globalization;
using HamsterZombies.Utils;
using Xunit;

namespace Tests.Rules;

public class FormattingTests
{
    /// <summary>
    /// Invariant culture keeps '.' as the decimal point in the expected strings.
    /// </summary>
    public FormattingTests() => CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

    [Theory]
    [InlineData(999UL, "999")]
    [InlineData(1000UL, "1k")]
    [InlineData(1250000UL, "1.3m")]
    [InlineData(2500000000UL, "2.5b")]
    [InlineData(3000000000000UL, "3t")]
    [InlineData(12000000000000000UL, "12q")]
    public void Compact_ScalesByThousands(ulong value, string expected)
    {
        Assert.Equal(expected, value.Compact());
    }

    [Theory]
    [InlineData(0f, "00:00")]
    [InlineData(75f, "01:15")]
    [InlineData(3599f, "59:59")]
    [InlineData(3600f, "1:00:00")]
    [InlineData(3725f, "1:02:05")]
    public void GetTimeText_ShowsMinutesAndSeconds_HoursFromAnHourUp(float seconds, string expected)
    {
        Assert.Equal(expected, TimeUtils.GetTimeText(seconds));
    }
}
