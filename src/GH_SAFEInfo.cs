/*
 * Supplies the assembly metadata Grasshopper reads for this plugin: display name, an icon from the
 * project resources, description, author fields and version string. Each property returns a
 * constant, so nothing here depends on runtime state.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace GH_SAFE
{
    public class GH_SAFEInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get
            {
                return "CondorShell";
            }
        }
        public override Bitmap Icon
        {
            get
            {
                return Properties.Resources.CondorShellMainLogopx;
            }
        }
        public override string Description
        {
            get
            {
                return "CondorShell is a plugging that allows Structural Engineers to create complex foundation models and slab models in Grasshopper and transfer the information in real time to a CSI SAFE instance.";
            }
        }
        public override string AuthorName
        {
            get
            {
                return "Example Plugin Works";
            }
        }
        public override string AuthorContact
        {
            get
            {
                return "contact@plugin-works.example";
            }
        }

        public override string Version
        {
            get
            {
                // The version is a literal and is not read from assembly attributes, so it must be
                // changed by hand for each release.
                return "1.0.0.0";
            }
        }
    }
}
