// Stand-in for ClickOnce's System.Deployment.Application.ApplicationDeployment, which Mono does
// not have: this program never runs as a ClickOnce deployment here, so IsNetworkDeployed is
// false and CurrentDeployment throws, as it does outside a deployment.
using System;

namespace System.Deployment.Application
{
    public class InvalidDeploymentException : SystemException
    {
        public InvalidDeploymentException(string message) : base(message) { }
    }

    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment() { }

        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidDeploymentException("Application identity is not set."); }
        }

        public string DataDirectory
        {
            get { return null; }
        }

        public Version CurrentVersion
        {
            get { return null; }
        }
    }
}
