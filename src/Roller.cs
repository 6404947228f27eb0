/*
 * Outputs a fixed six-entry restraint list for a roller support: only the third entry is true and
 * the other five are false. It has no inputs. SolveInstance checks only the shared EULA and
 * license flags, and either one can end the solve with an error before the list is written.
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
    public class Roller : GH_Component
    {
        GH_Document GrasshopperDocument;
        IGH_Component Component;
        public Roller()
          : base("Roller Support", "RS",
              "Roller support",
              "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// Saved definitions bind to this component by this id, so it must stay the same.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("9c8896c1-756c-43b8-9193-438930fbb257"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return GH_SAFE.Properties.Resources.Roller_support;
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
        /// A match on either flag check below stops the solve with an error message and no output.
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
                    false,   
                    false,   
                    true,   
                    false,  
                    false,  
                    false   
             };
            // Slots follow the RestraintValue input order (U1, U2, U3, R1, R2, R3), so only
            // translation U3 is held. The result equals RestraintValue with only its third input
            // set to true.
            DA.SetDataList(0, Restraint);

        }
    }
}
