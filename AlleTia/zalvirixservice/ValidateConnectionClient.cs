#pragma warning disable 1591

namespace AlleTia.zalvirixservice {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ValidateConnectionClient : System.ServiceModel.ClientBase<ZalviRix.Commons.ZalviRixLocalHostedService.IValidateConnection>, ZalviRix.Commons.ZalviRixLocalHostedService.IValidateConnection {
        public ValidateConnectionClient() {
        }

        public ValidateConnectionClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public ValidateConnectionClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public ValidateConnectionClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public ValidateConnectionClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        public string ValidateCredentialsToNetworkPath(string[] values) {
            return base.Channel.ValidateCredentialsToNetworkPath(values);
        }

        public System.Threading.Tasks.Task<string> ValidateCredentialsToNetworkPathAsync(string[] values) {
            return base.Channel.ValidateCredentialsToNetworkPathAsync(values);
        }
    }
}
#pragma warning restore 1591
