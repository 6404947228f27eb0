/*
 * Collects six boolean inputs into one release list for a frame end. Each input feeds the same
 * index in the output array, in the order U1, U2, U3, R1, R2, R3 given by the input descriptions.
 * SolveInstance stops early on an unaccepted EULA or a free license. It then calls a
 * CapsulasDeAsistencia helper with false for every unwired input before reading any data. All six
 * values must be read for the list to be output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Herramientas;
using Rhino.Geometry;

using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;

using Herramientas;
using Microsoft;

using SAFEv1;
using System.Windows.Forms;
using ControlRBU;
using GH_SAFE;

namespace GH_SAFE
{
    public class FrameReleases : GH_Component
    {
        GH_Document GrasshopperDocument;

        IGH_Component Component;

        public FrameReleases()
          : base("Frame Releases", "FR", "List of six booleans indicating the i end or j end releases for the frame object", "CondorShell", " Assign")
        {
        }

        public override Guid ComponentGuid => new Guid("87868449-6fcb-4e77-8f34-1c82af7b0ef2");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Frame_releases;

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;

        //------------------Codigo principal
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Row order fixes output order: row i is read by DA.GetData(i) and written to
            // Release[i].
            string[,] p = new string[6, 3] {
                {"Axial Load", "AL", "Axial load (U1 release)"},
                {"Shear Force 2 (Major)", "SF-2", "Shear force 2 (Major) (U2 release)"},
                {"Shear Force 3 (Minor)", "SF-3", "Shear force 3 (Minor) (U3 release)"},
                {"Torsion", "T", "Torsion (R1 release)"},
                {"Moment 22 (Minor)", "M-22", "Moment 22 (Minor) (R2 release)"},
                {"Moment 33 (Major)", "M-33", "Moment 33 (Major) (R3 release)"}
            };
            // All six rows are bool, so only the bool branch is needed.
            string[] ParamGenerico = new string[6] { "bool", "bool", "bool", "bool", "bool", "bool" };
            for (int i = 0; i < p.GetLength(0); i++)
            {
                if ("bool" == ParamGenerico[i])
                {
                    pManager.AddBooleanParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_Boolean)pManager[i];
                    // The persistent default is true, while the helpers in SolveInstance are
                    // passed false for unwired inputs.
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));
                }
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Registered as item but filled with SetDataList, so the six flags leave as one list.
            pManager.AddBooleanParameter("Release", "R", "Frame releases at i end", GH_ParamAccess.item);

        }




        //---------Our magic
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            // The license check comes after the EULA check and before any helper runs, so under a
            // free license unwired inputs get no helper call.
            if (MyCategoryIcon.typeLicense == "free")
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }

            Component = this;
            GrasshopperDocument = OnPingDocument();

            // Each unwired input gets its own helper call with false. Wired inputs are skipped one
            // by one, so some inputs can be wired while others are not.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }
            if (Component.Params.Input[1].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 1);
            }
            if (Component.Params.Input[2].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 2);
            }
            if (Component.Params.Input[3].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 3);
            }
            if (Component.Params.Input[4].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 4);
            }
            if (Component.Params.Input[5].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 5);
            }

            var Axial_Load = false;
            var Shear_Force_2 = false;
            var Shear_Force_3 = false;
            var Torsion = false;
            var Moment_22 = false;
            var Moment_33 = false;



            // A failed read on any input ends the solve with no output, even when the earlier
            // inputs were read.
            if (!DA.GetData(0, ref Axial_Load)) { return; }
            if (!DA.GetData(1, ref Shear_Force_2)) { return; }
            if (!DA.GetData(2, ref Shear_Force_3)) { return; }
            if (!DA.GetData(3, ref Torsion)) { return; }
            if (!DA.GetData(4, ref Moment_22)) { return; }
            if (!DA.GetData(5, ref Moment_33)) { return; }

            // For example, with only Torsion and Moment 33 true, the list is false, false, false,
            // true, false, true.
            bool[] Release = new bool[6];
            Release[0] = Axial_Load;
            Release[1] = Shear_Force_2;
            Release[2] = Shear_Force_3;
            Release[3] = Torsion;
            Release[4] = Moment_22;
            Release[5] = Moment_33;

            DA.SetDataList(0, Release);


        }
    }

}
