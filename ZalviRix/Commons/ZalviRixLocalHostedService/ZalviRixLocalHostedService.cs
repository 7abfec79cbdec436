namespace ZalviRix.Commons.ZalviRixLocalHostedService {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Microsoft.ServiceModel.Samples", ConfigurationName="ZalviRixLocalHostedService.ITaskStatus")]
    public interface ITaskStatus {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/ITaskStatus/TaskCurrentProgress", ReplyAction="http://Microsoft.ServiceModel.Samples/ITaskStatus/TaskCurrentProgressResponse")]
        int TaskCurrentProgress(int taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/ITaskStatus/TaskCurrentProgress", ReplyAction="http://Microsoft.ServiceModel.Samples/ITaskStatus/TaskCurrentProgressResponse")]
        System.Threading.Tasks.Task<int> TaskCurrentProgressAsync(int taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/ITaskStatus/TaskRemainingTime", ReplyAction="http://Microsoft.ServiceModel.Samples/ITaskStatus/TaskRemainingTimeResponse")]
        string TaskRemainingTime(int taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/ITaskStatus/TaskRemainingTime", ReplyAction="http://Microsoft.ServiceModel.Samples/ITaskStatus/TaskRemainingTimeResponse")]
        System.Threading.Tasks.Task<string> TaskRemainingTimeAsync(int taskId);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Microsoft.ServiceModel.Samples", ConfigurationName="ZalviRixLocalHostedService.IUtils")]
    public interface IUtils {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/IUtils/InstalledInstancesList", ReplyAction="http://Microsoft.ServiceModel.Samples/IUtils/InstalledInstancesListResponse")]
        string[] InstalledInstancesList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/IUtils/InstalledInstancesList", ReplyAction="http://Microsoft.ServiceModel.Samples/IUtils/InstalledInstancesListResponse")]
        System.Threading.Tasks.Task<string[]> InstalledInstancesListAsync();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Microsoft.ServiceModel.Samples", ConfigurationName="ZalviRixLocalHostedService.IValidateConnection")]
    public interface IValidateConnection {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/IValidateConnection/ValidateCredentialsToNetworkPath", ReplyAction="http://Microsoft.ServiceModel.Samples/IValidateConnection/ValidateCredentialsToNetworkPat" +
            "hResponse")]
        string ValidateCredentialsToNetworkPath(string[] values);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Microsoft.ServiceModel.Samples/IValidateConnection/ValidateCredentialsToNetworkPath", ReplyAction="http://Microsoft.ServiceModel.Samples/IValidateConnection/ValidateCredentialsToNetworkPat" +
            "hResponse")]
        System.Threading.Tasks.Task<string> ValidateCredentialsToNetworkPathAsync(string[] values);
    }
}
