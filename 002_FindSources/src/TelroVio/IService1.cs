/*
 * WCF service contract with a single operation, DoWork, that takes no arguments and returns
 * nothing.
 */
using System.ServiceModel;

namespace TelroVio
{
    [ServiceContract]
    public interface IService1
    { 

        [OperationContract]
        void DoWork();


    }

}
