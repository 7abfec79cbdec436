using System.Collections.Generic;
using System.ServiceModel;

namespace ZalviRix.Service.Interfaces
{
    /// <summary>
    /// Interace que contiene los metodos para validar la copnetividad en carpetas de red
    /// </summary>
    [ServiceContract(Namespace = "http://Microsoft.ServiceModel.Samples")]
    public interface IValidateConnection
    {
        /// <summary>
        /// Valida el acceso a una ruta de red con usuario y contraseña
        /// </summary>
        /// <param name="values">0 UserAndPassordBase64 Representa usuarioycontraseña%%##@@codificadoenBase64;1 Ruta a la que se tratará de acceder path</param>
        /// <returns>Regresa un cadena vacía en caso de éxito, en caso de error regresaría una con la descripción del problema</returns>
        [OperationContract]
        string ValidateCredentialsToNetworkPath(List<string> values);
    }
}
