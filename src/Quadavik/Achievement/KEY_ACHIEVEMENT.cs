namespace Quadavik.Achievement
{
    /// <summary>
    /// Every achievement; the names are the platforms' achievement names and the values index the
    /// icons.
    /// </summary>
    public enum KEY_ACHIEVEMENT
    {
        CargoOperator,
        TankOperator,
        RubberOperator,
        CraneOperator,
        CargoExpert,
        TankExpert,
        RubberExpert,
        CraneExpert,
        CargoMaster,
        TankMaster,
        RubberMaster,
        CraneMaster,
        CargoVirtuoso,
        TankVirtuoso,
        RubberVirtuoso,
        CraneVirtuoso,
        cRANGOD,
        doItAgain,
        purist,
        LuckyDraw,
        mediator,
        blindfold,
        TotheMoon,
        poker,
        demolition,
        extractor,
        Thatwasclose,
        Thatwasenough,
        TOTAL,
        END = TOTAL,
    }
}
