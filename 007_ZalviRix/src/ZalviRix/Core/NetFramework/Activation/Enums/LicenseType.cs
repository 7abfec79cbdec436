using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.NetFramework.Activation.Enums
{
    /// <summary>
    /// Licence kinds. The numbers are stored, and there are gaps, such as from 5 to 51.
    /// </summary>
    public enum LicenseType
    {

        Prueba = 1,

        Despachos20 = 2,

        Estándar = 3,
        
        Despachos50 = 4,
        
        DespachoIlimitado = 5,

        SoftRestaurant = 51,

        Terminal = 53

    }
}
