/*
 * Supplies WCF with service objects built around one parameters object given at construction. Both
 * GetInstance overloads create a new Serwis holding that same object, and ReleaseInstance leaves
 * the returned instance untouched.
 */
using System.ServiceModel;
using System.ServiceModel.Dispatcher;

namespace SolvoRo.WCF.Serwis.Host
{
    public class DyspozytorInstancji : IInstanceProvider
    {
        private ParametryUslugi _parametry;
        public DyspozytorInstancji(ParametryUslugi pParametry)
        {
            _parametry = pParametry;
        }
        public object GetInstance(InstanceContext instanceContext, System.ServiceModel.Channels.Message message)
        {
            return new Serwis(_parametry);
        }
        public object GetInstance(InstanceContext instanceContext)
        {
            return new Serwis(_parametry);
        }
        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
            ;
        }
    }
}
