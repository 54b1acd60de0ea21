// Stand-in for Prism's DelegateCommand<T> (Prism is not served by the package registry): only the
// constructor and Execute that Alerter uses; executing runs the given action.
using System;

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand<T>
    {
        private readonly Action<T> executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            this.executeMethod = executeMethod;
        }

        public void Execute(T parameter)
        {
            executeMethod(parameter);
        }
    }
}
