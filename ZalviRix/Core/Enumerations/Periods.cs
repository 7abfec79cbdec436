namespace ZalviRix.Core.Enumerations
{
    /// <summary>
    /// Equivale a las horas de cada tipo de periodo.
    /// </summary>
    public enum Periods
    {
        /// <summary>
        /// The value is the number of hours, so a week is 7 × 24 = 168 and a month is counted as 30
        /// days, 720 hours.
        /// </summary>
        Hora = 1,
        Día = 24,
        Semana = 168,
        Mes = 720,
        Monthly = Mes,
        MONTHLY = Mes
    }
}
