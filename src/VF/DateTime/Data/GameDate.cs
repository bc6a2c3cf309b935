namespace ElleLia.VF.DateTime.Data
{
    /// <summary>A calendar day (from 1) and the game minutes since its midnight.</summary>
    public readonly struct GameDate
    {
        public readonly int Day;
        public readonly WeekDay WeekDay;
        public readonly float Minutes;

        public GameDate(int p_day, WeekDay p_weekDay, float p_minutes) => (Day, WeekDay, Minutes) = (p_day, p_weekDay, p_minutes);
    }
}
