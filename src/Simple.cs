/*
 * Grasshopper component with no inputs that, after the same EULA and license checks as the
 * selection components, writes six false booleans to its Restraint output.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using SAFEv1;
using Herramientas;
using System.Runtime.InteropServices;
using GH_SAFE.Properties;


namespace GH_SAFE
{
    public class Simple : GH_Component
    {
        GH_Document GrasshopperDocument; IGH_Component Component;

        public Simple() : base("Unsupported", "SS", "Unsupported", "CondorShell", " Assign") { }
        public override Guid ComponentGuid => new Guid("a43c8893-494e-4b1a-b60f-43947cbf2372");
        protected override System.Drawing.Bitmap Icon => Resources.Simple;
        /// <summary>
        /// Obscure exposure hides the component from the toolbar unless obscure components are
        /// displayed.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
        protected override void RegisterInputParams(GH_InputParamManager pManager) { }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The single output. Its value does not depend on any input.
            pManager.AddBooleanParameter("Restraint", "R", "Restraint", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                if (MyCategoryIcon.typeEULA == "no")
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                    return;
                }
                if (MyCategoryIcon.typeLicense == "free")
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                    return;
                }

                Component = this;
                GrasshopperDocument = OnPingDocument();

                // Six entries, all false, fixed on every solve and independent of the model.
                bool[] Restraint = new bool[6] { false,false, false, false, false, false };


                DA.SetDataList(0, Restraint);
            }
        }
    }
}
