/// <summary>
/// Fixed premium-shop prices held as read-only statics. Seven items, the six jewel packs and
/// No_Ads, are floats with two decimals. The other thirteen are integers. The shown code does not
/// state the unit of either kind.
/// </summary>
public static class PremiumShopPrices
{
    public static readonly float Jewel_Pack_1 = 1.99f;
    public static readonly float Jewel_Pack_2 = 3.99f;
    public static readonly float Jewel_Pack_3 = 6.99f;
    public static readonly float Jewel_Pack_4 = 12.99f;
    public static readonly float Jewel_Pack_5 = 21.99f;
    public static readonly float Jewel_Pack_6 = 36.99f;
    public static readonly int Coin_Boost_1h = 20;
    public static readonly int Coin_Boost_6h = 80;
    public static readonly int Coin_Boost_12h = 120;
    public static readonly int Instant_Money_1 = 100;
    public static readonly int Instant_Money_2 = 180;
    public static readonly int Damage_Boost_x2_20m = 20;
    public static readonly int Damage_Boost_x2_1h = 40;
    public static readonly int Damage_Boost_x2_6h = 80;
    public static readonly int Damage_Boost_x5_20m = 100;
    public static readonly int Attack_Speed_Boost_20m = 20;
    public static readonly int Attack_Speed_Boost_1h = 40;
    public static readonly float No_Ads = 4.99f;

    public static readonly int Fat_King = 400;
    public static readonly int Longer_Idle = 180;
}
