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

        Terminal = 53,

        // Other names in use. 12 and 68 are the two further types the licence information
        // dialog names; 68 ('D') shares its name with 51, the restaurant licence.
        BACKUP = Estándar,
        BACKUPPROFESSIONAL = DespachoIlimitado,
        AlleTia_BackUp = 12,
        ZalviRixDe = 68

    }
}
