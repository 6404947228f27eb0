/*
 * Runs when Grasshopper loads the assembly to register the CondorShell category icon, short name
 * and symbol. It also seeds the static typeEULA and typeLicense flags that the components read on
 * each solve.
 */
using Grasshopper.Kernel;
using Grasshopper;
using System.Security.Cryptography;
using Herramientas;
using GH_SAFE.Properties;

namespace GH_SAFE
{
    public class MyCategoryIcon : GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            /// Lectura de licencia
            string Licencia = VerifyAcceptEULA.ReadAcceptEULA();
            // Only an exact "no" leaves the EULA unaccepted; any other stored value counts as
            // accepted.
            if (Licencia == "no")
            {
                typeEULA = "no";
            }
            else
            {
                typeEULA = "yes";
            }
          
            /// Carga de instrucciones
            bool license = true;
            // Both branches register the same category data and set typeLicense to "free", and
            // LicenceRegister is the only shown code that changes it later.
            if (license)
            {
                Grasshopper.Instances.ComponentServer.AddCategoryIcon("CondorShell", Properties.Resources.CondorShellMainLogopx);
                Grasshopper.Instances.ComponentServer.AddCategoryShortName("CondorShell", "CDS");
                Grasshopper.Instances.ComponentServer.AddCategorySymbolName("CondorShell", 'C');
                typeLicense = "free";
                return GH_LoadingInstruction.Proceed;
            }
            else
            {
                Grasshopper.Instances.ComponentServer.AddCategoryIcon("CondorShell", Properties.Resources.CondorShellMainLogopx);
                Grasshopper.Instances.ComponentServer.AddCategoryShortName("CondorShell", "CDS");
                Grasshopper.Instances.ComponentServer.AddCategorySymbolName("CondorShell", 'C');
                typeLicense = "free";
                return GH_LoadingInstruction.Proceed;
            }
        }
        /// <summary>
        /// These start empty and are shared by every component instance; they are compared as plain
        /// strings.
        /// </summary>
        public static string typeEULA = string.Empty;
        public static string typeLicense = string.Empty;
    }
}
