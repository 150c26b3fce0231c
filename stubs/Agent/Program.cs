// Stand-in for the DNS agent's installer and service program. The stand-in beta server serves it as
// Agent-<version>.msi; the msiexec.exe stand-in installs it as DnsProxySvr.exe, whose file version
// the Beta Runner reads as the installed agent version. It does nothing when run.
namespace Agent
{
    static class Program
    {
        static void Main()
        {
        }
    }
}
