namespace LanvoLix
{
    /// <summary>
    /// Members number from 0 with no gaps: Statistics and ColorManager index lists by them.
    /// </summary>
    public enum ColorType
    {
        Red,
        Green,
        Blue,
        Yellow,
        Purple,
        Cyan,
        Orange,
        Pink,
        White,
        Brown,
        Gray,
    }

    public enum Regions
    {
        StormTheStratosphere,
        EuropeanSkies,
        SilkRoad,
        Free,
    }

    public enum DataType
    {
        TB,
        PB,
        EB,
        ZB,
    }

    public enum DatabaseType
    {
        Countries,
        Stats,
    }

    public enum SettingType
    {
        Quality,
        Audio,
        Music,
        Windowed,
        FactoryReset,
    }

    /// <summary>
    /// The page index of each state is its number, so the order is Regions, Countries, Sattelites.
    /// </summary>
    public enum StatWindowStates
    {
        Regions,
        Countries,
        Sattelites,
    }

    /// <summary>
    /// ResolutionUI saves the number, with 0 read back as not windowed.
    /// </summary>
    public enum WindowMode
    {
        FullScreen = 0,
        Windowed,
    }

    public enum ResolutionPickStage
    {
        PickRefreshrate,
        PickWindow,
    }

    public enum ShortcutType
    {
        System,
        Settings,
        Sell,
    }
}
