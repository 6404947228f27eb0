/*
 * Turns a dropdown choice into six restraint flags for a joint. A single integer input selects a
 * case, and SolveInstance maps it to a bool array that is written to the only output as a list.
 * Index 0 restrains all six flags, 1 the first three, 2 only the third, and any other value none.
 * When the input has no wire, a CapsulasDeAsistencia helper is called with the labels Fix, Pin,
 * Roller and Unsupported in that same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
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
using GH_SAFE;
using SAFEv1;
using System.Windows.Forms;
using ControlRBU;
namespace GH_SAFE
{
    public class FastRestraints : GH_Component
    {

        /// <summary>
        /// Assigned in each solve and passed by ref to the helper that serves the unwired input.
        /// </summary>
        GH_Document GrasshopperDocument;

        /// <summary>
        /// This instance typed as IGH_Component, set in SolveInstance before it is handed to the
        /// helper by ref.
        /// </summary>
        IGH_Component Component;

        public FastRestraints()
          : base("Fast Restraints", "FR", "Typical restraints to choose from a list", "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// Saved definitions find this component by this Guid, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("bd5e9168-af2e-453f-ab7b-b210eeba9a2a");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Fast_Restrains;

        public override GH_Exposure Exposure => GH_Exposure.primary;


        //------------------Codigo principal
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Uses the same parallel-table pattern as the other components, here with a single int
            // row, so only the int branch runs.
            string[,] p = new string[1, 3] {
                {"Restraint Type", "RT", "Choose one of the pre defined supports from the dropdown menu"}
            };
            string[] ParamGenerico = new string[1] { "int" };
            for (int i = 0; i < p.GetLength(0); i++)
            {
                if ("bool" == ParamGenerico[i])
                {
                    pManager.AddBooleanParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_Boolean)pManager[i];
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));
                }
                else if ("generic" == ParamGenerico[i])
                {
                    pManager.AddGenericParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_GenericObject)pManager[i];
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }
                else if ("int" == ParamGenerico[i])
                {
                    pManager.AddIntegerParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_Integer)pManager[i];
                    // The persistent default is 10, which matches none of the indices 0 to 2, so
                    // an unset input yields all six flags false.
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
                }
                else if ("string" == ParamGenerico[i])
                {
                    pManager.AddTextParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_String)pManager[i];
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
                }
                else if ("double" == ParamGenerico[i])
                {
                    pManager.AddNumberParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_Number)pManager[i];
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }
                else if ("List<double>" == ParamGenerico[i])
                {
                    pManager.AddNumberParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.list);
                    var IP = (Param_Number)pManager[i];
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }
            }


        }



        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Registered with item access but filled with SetDataList, so the six flags come out
            // as a list of six items.
            pManager.AddBooleanParameter("Restraint", "R", "Restraint", GH_ParamAccess.item);

        }




        //---------Our magic
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            // As in the other components, the EULA flag is checked before anything else runs.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            Component = this;
            GrasshopperDocument = OnPingDocument();

            if (Component.Params.Input[0].SourceCount == 0)
            {
                List<string> Names = new List<string> { "Fix", "Pin", "Roller", "Unsupported" };
                // The positions of the labels match the Index branches below: 0 Fix, 1 Pin, 2
                // Roller, 3 Unsupported. The integers 0 and 3 and the target input 0 are passed to
                // the helper as given.
                CapsulasDeAsistencia.ParamList(Names, 0, 3, ref Component, ref GrasshopperDocument, 0);
            }

            int Index = -1;

            // Without a readable index, nothing is output.
            if (!DA.GetData(0, ref Index))
                return;

            // The six flags keep one fixed order. For example, Index 2 gives false, false, true,
            // false, false, false.
            bool[] Restraints = new bool[6];
            bool[] Result = new bool[6];
            if (Index == 0)
            {
                Restraints[0] = true;
                Restraints[1] = true;
                Restraints[2] = true;
                Restraints[3] = true;
                Restraints[4] = true;
                Restraints[5] = true;
                // Result is set to the same array as Restraints, so only one set of flags is
                // output.
                Result = Restraints;
            }
            else if (Index == 1)
            {
                Restraints[0] = true;
                Restraints[1] = true;
                Restraints[2] = true;
                Restraints[3] = false;
                Restraints[4] = false;
                Restraints[5] = false;
                Result = Restraints;

            }
            else if (Index == 2)
            {
                Restraints[0] = false;
                Restraints[1] = false;
                Restraints[2] = true;
                Restraints[3] = false;
                Restraints[4] = false;
                Restraints[5] = false;
                Result = Restraints;
            }
            else
            {
                // Index 3 and every other value, whether negative or above 3, land here and give
                // six false flags.
                Restraints[0] = false;
                Restraints[1] = false;
                Restraints[2] = false;
                Restraints[3] = false;
                Restraints[4] = false;
                Restraints[5] = false;
                Result = Restraints;
            }


            DA.SetDataList(0, Result);


        }
    }

}
