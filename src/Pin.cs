/*
 * Outputs a fixed six-entry restraint list for a pin support: the first three entries are true and
 * the last three false. It has no inputs. SolveInstance checks only the shared EULA and license
 * flags, and either one can end the solve with an error before the list is written.
 */
using System;
using Grasshopper.Kernel;
using System.Drawing;
using GH_SAFE;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GH_SAFE
{
    public class Pin : GH_Component
    {
        GH_Document GrasshopperDocument;
        IGH_Component Component;
        public Pin()
          : base("Pin Support", "PS",
              "Pin support",
              "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// Saved definitions locate this component by this id, so it must not change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("0d9eca03-97d5-4f41-b4bd-7b03797037a2"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return GH_SAFE.Properties.Resources.Pin_support;
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Places the component in the primary section of its tab, with the obscure flag
                // added.
                return GH_Exposure.primary | GH_Exposure.obscure;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBooleanParameter("Restraint", "R", "Restraint", GH_ParamAccess.item);
        }

        /// <summary>
        /// If either check below matches, the solve stops with an error message and no output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Verificación si usuario acepto el EULA
            if (MyCategoryIcon.typeEULA == "no")
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            //Verificación superion si la licencia está activa
            else if (MyCategoryIcon.typeLicense == "free")
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }
            else { }

            // Both fields are refreshed from this component and its document on every solve.
            Component = this;
            GrasshopperDocument = this.OnPingDocument();

            //restrains on the spot
            bool[] Restraint = new bool[]
            {
                    true,   
                    true,   
                    true,   
                    false,  
                    false,  
                    false   
            };
            // The entries follow the input order of RestraintValue (U1, U2, U3, R1, R2, R3), so
            // translations are held and rotations are released. The result equals RestraintValue
            // with only its first three inputs set to true.
            DA.SetDataList(0, Restraint);

        }
    }
}
