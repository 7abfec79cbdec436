/*
 * Declares a service contract with one operation that returns a list of strings.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace ZalviRix.InternalHostedService.Interfaces
{
    [ServiceContract(Namespace = "http://Microsoft.ServiceModel.Samples")]
    public interface IUtils
    {

        [OperationContract]
        List<string> InstalledInstancesList();
    }
}
