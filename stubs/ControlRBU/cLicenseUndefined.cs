// Stand-in for the licence-server client. No server is reached: every check and registration
// is refused, and Info reports that no licence is registered.
using System.Threading.Tasks;

namespace ControlRBU
{
    public static class cLicenseUndefined
    {
        public static Task<bool> check() => Task.FromResult(false);

        public static Task<bool> register(string product, string order, string serial) => Task.FromResult(false);

        public static string[] Info() => new[] { "License status: not registered", "Free version" };
    }
}
