/*
 * Collects eight numeric frame section modifiers and returns them as an ordered list of doubles.
 * Each input is declared optional and given a persistent default of 1. Solving uses the same gates
 * as the shell modifier component: the EULA and license checks, then ParamPanel calls for unwired
 * inputs. It stops with a warning if input 1 still has no source, and returns early if any input
 * gives no data. Input i ends up in element i of the eight-value output.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_SAFE.Properties;

namespace GH_SAFE
{
    public class ModifiersFrame : GH_Component
    {
        // Global
        private GH_Document GrasshopperDocument;
        /// <summary>
        /// Both fields are reassigned at the start of every solve, because ParamPanel takes them by
        /// ref and a ref argument needs assignable storage.
        /// </summary>
        private IGH_Component Component;

        public ModifiersFrame()
          : base("Frame Property Modifiers", "FPM",
            "Sets frame property/stiffness modifiers for analysis",
            "CondorShell", "    Define")
        {
        }

        /// <summary>
        /// Saved documents find this component by this GUID, so it must not change once files use
        /// it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("dc740c18-0227-4c65-9022-7a6e3745559a"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return GH_SAFE.Properties.Resources.Frame_Property_Modifiers;
            }
        }

        /// <summary>
        /// The secondary section flag combined with the obscure flag.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Marking each input Optional keeps Grasshopper from reporting it as missing; with the
            // persistent 1 appended below, an unwired input still reads a value.
            pManager.AddNumberParameter("Cross Section (axial) Area", "CS", "Cross sectional area modifier", GH_ParamAccess.item); pManager[0].Optional = true;  // CS
            pManager.AddNumberParameter("Shear Area in 2 Direction", "SA2", "Shear area in local 2 direction modifier", GH_ParamAccess.item); pManager[1].Optional = true; // SA2
            pManager.AddNumberParameter("Shear Area in 3 Direction", "SA3", "Shear area in local 3 direction modifier", GH_ParamAccess.item); pManager[2].Optional = true; // SA3
            pManager.AddNumberParameter("Torsional Constant", "TC", "Torsional constant modifier", GH_ParamAccess.item); pManager[3].Optional = true; // TC
            pManager.AddNumberParameter("Moment Inertia about 2 Axis", "MI2", "Moment of inertia about local 2 axis modifier", GH_ParamAccess.item); pManager[4].Optional = true; // MI2
            pManager.AddNumberParameter("Moment Inertia about 3 Axis", "MI3", "Moment of inertia about local 3 axis modifier", GH_ParamAccess.item); pManager[5].Optional = true; // MI3
            pManager.AddNumberParameter("Mass", "M", "Mass modifier", GH_ParamAccess.item); pManager[6].Optional = true; // M
            pManager.AddNumberParameter("Weight", "W", "Weight modifier", GH_ParamAccess.item); pManager[7].Optional = true; // W

            // The indices 0 to 7 match the order of the AddNumberParameter calls above, so
            // reordering those calls without changing these casts would put the defaults on the
            // wrong inputs.
            var axialAreaParam = (Grasshopper.Kernel.Parameters.Param_Number)pManager[0];
            axialAreaParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(1));

            var shearArea2Param = (Grasshopper.Kernel.Parameters.Param_Number)pManager[1];
            shearArea2Param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(1));

            var shearArea3Param = (Grasshopper.Kernel.Parameters.Param_Number)pManager[2];
            shearArea3Param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(1));

            var torsionalConstantParam = (Grasshopper.Kernel.Parameters.Param_Number)pManager[3];
            torsionalConstantParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(1));

            var inertia2Param = (Grasshopper.Kernel.Parameters.Param_Number)pManager[4];
            inertia2Param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(1));

            var inertia3Param = (Grasshopper.Kernel.Parameters.Param_Number)pManager[5];
            inertia3Param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(1));

            var massParam = (Grasshopper.Kernel.Parameters.Param_Number)pManager[6];
            massParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(1));

            var weightParam = (Grasshopper.Kernel.Parameters.Param_Number)pManager[7];
            weightParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(1));
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // SolveInstance writes the eight-value modifier list to this output.
            pManager.AddNumberParameter("Modifier", "M", "Property/Stiffness modifiers for analysis", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The solve stops with an error, before any input is read, when the static EULA flag
            // is "no" or the license string is "free".
            if (MyCategoryIcon.typeEULA == "no") {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            if (MyCategoryIcon.typeLicense == "free") {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }
            Component = this;
            GrasshopperDocument = OnPingDocument(); // Used to create Capsula de Asistencia

            // Assist with inputs
            if (Component.Params.Input[0].SourceCount == 0)
            {
                // Each unwired input is passed to ParamPanel with the string "1" and its index.
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[1].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 1);
            }

            if (Component.Params.Input[2].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 2);
            }

            if (Component.Params.Input[3].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 3);
            }

            if (Component.Params.Input[4].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 4);
            }

            if (Component.Params.Input[5].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 5);
            }
            if (Component.Params.Input[6].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 6);
            }
            if (Component.Params.Input[7].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 7);
            }

            //Make sure there is a component is connected
            if (Params.Input[1].SourceCount == 0) {
                // This check comes after the ParamPanel calls, so it only fires if input 1 (SA2)
                // still has no source by then.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); return;
            }

            // Inputs
            double axialArea = -1;
            // A false return from GetData ends the solve with no output set, so the -1 starting
            // values are never written out.
            if (!DA.GetData(0, ref axialArea))
                return;

            double shearArea2 = -1;
            if (!DA.GetData(1, ref shearArea2))
                return;

            double shearArea3 = -1;
            if (!DA.GetData(2, ref shearArea3))
                return;

            // torsionalConstant holds input 3; I2 and I3 hold the inertias about axes 2
            // and 3.
            double torsionalConstant = -1;
            if (!DA.GetData(3, ref torsionalConstant))
                return;

            double I2 = -1;
            if (!DA.GetData(4, ref I2))
                return;

            double I3 = -1;
            if (!DA.GetData(5, ref I3))
                return;

            double M = -1;
            if (!DA.GetData(6, ref M))
                return;

            double W = -1;
            if (!DA.GetData(7, ref W))
                return;


            // Write values to an array
            double[] frameModifiers = new double[8];
                // Slots follow input order; for example, SA2 at 0 with all other inputs at 1 gives
                // 1, 0, 1, 1, 1, 1, 1, 1.
                frameModifiers[0] = axialArea;
                frameModifiers[1] = shearArea2;
                frameModifiers[2] = shearArea3;
                frameModifiers[3] = torsionalConstant;
                frameModifiers[4] = I2;
                frameModifiers[5] = I3;
                frameModifiers[6] = M;
                frameModifiers[7] = W;

            // Set the output variables
            DA.SetDataList(0, frameModifiers);
        }
    }
}
