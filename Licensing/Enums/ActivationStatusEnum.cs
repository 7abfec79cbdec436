namespace Licensing.Enums
{
    /// <summary>
    /// Values start at 1, so a default or zero value matches no named status.
    /// </summary>
    public enum ActivationStatusEnum {
        Activado = 1,
        Vencido = 2,
        ProblemasDeActivacion = 3,
        DatosDeActivacionIncorrectos = 4,
        ErrorDeVerificacionDeActivacion = 5,
        Desactivado= 6,
        DeviceMaxActivationsWaitTime = 7,

        // Names the dialogs use for the statuses above; the two hardware mismatches share a
        // message there.
        ProductNotActivated = Desactivado,
        LicenseEndDateChecked = Vencido,
        DeviceMaxActivations = ErrorDeVerificacionDeActivacion,
        LicenseQuarantine = ProblemasDeActivacion,
        InvalidActivation = DatosDeActivacionIncorrectos
    }
}
