using System;
using System.IO;
using System.Reflection;

namespace Insight
{
    /// <summary>
    /// Build data for Help > About: when this program was built and from which commit, read from
    /// the assembly (the build stamps the commit into its informational version).
    /// </summary>
    class VersionControl
    {
        private readonly string version = Assembly.GetExecutingAssembly()
            .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "";

        public DateTime DateTime
        {
            get { return File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location); }
        }

        public string ChangesetIDShort()
        {
            int plus = version.IndexOf('+');
            return plus < 0 ? "" : version.Substring(plus + 1, Math.Min(8, version.Length - plus - 1));
        }

        public string Status
        {
            get { return ChangesetIDShort().Length > 0 ? "Built from commit " + ChangesetIDShort() : "Built outside version control"; }
        }
    }
}
