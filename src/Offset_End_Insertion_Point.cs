/*
 * Reads three joint offset distances and returns them as a three-element list of doubles, in input
 * order. The inputs are built from a name table and a parallel type table, and each number input
 * defaults to 0. Solving checks only the EULA flag, then calls ParamPanel with "0" for each
 * unwired input. It returns without output if any input yields no data.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_SAFE.Properties;

namespace GH_SAFE
{
    public class Offset_End_Insertion_Point : GH_Component
    {
        // Global "GrasshopperDocument" and "Component" refereces
        private GH_Document GrasshopperDocument;
        /// <summary>
        /// Both fields are set at the start of each solve so that they can be passed by ref to
        /// ParamPanel.
        /// </summary>
        private IGH_Component Component;

        public Offset_End_Insertion_Point()
          : base("Offset End Insertion Point", "DRM",
            "This is a list of three joint offset distances, in the coordinate directions specified by Coordinate System input parameter, at the i end or j end of the frame object",
            "CondorShell", " Assign")
        {
        }
        /// <summary>
        /// This GUID identifies the component in saved documents and has to stay fixed.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("6847167b-450d-4e5f-878e-bb56bfb87340"); }          
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                 return GH_SAFE.Properties.Resources.Insertion_point_v;
            }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Row i gives the name, nickname and description of input i, and SolveInstance reads
            // that input by the same index.
            List<List<string>> componenteEntradas = new List<List<string>>
            {
                new List<string>{"End 1", "E-1", "Joint offset distances in 1 direction for i or j end"},
                new List<string>{"End 2", "E-2", "Joint offset distances in 2 direction for i or j end"},
                new List<string>{"End 3", "E-3", "Joint offset distances in 3 direction for i or j end"}
            };

            // This list runs parallel to the name table, with entry i picking the branch for input
            // i; all three entries are "double".
            List<string> componenteEntradasType = new List<string>() { "double", "double", "double" };


            // Params go into an empty manager in order, so pManager[i] is the one just added,
            // which each cast depends on.
            for (int i = 0; i < componenteEntradas.Count; i++)
            {
                if ("bool" == componenteEntradasType[i])
                {
                    pManager.AddBooleanParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.item);
                    var param = (Grasshopper.Kernel.Parameters.Param_Boolean)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));
                }
                else if ("generic" == componenteEntradasType[i])
                {
                    pManager.AddGenericParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.item);
                    var param = (Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }
                else if ("int" == componenteEntradasType[i])
                {
                    pManager.AddIntegerParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.item);
                    var param = (Grasshopper.Kernel.Parameters.Param_Integer)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
                }
                else if ("string" == componenteEntradasType[i])
                {
                    pManager.AddTextParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.item);
                    var param = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
                }
                else if ("double" == componenteEntradasType[i])
                {
                    pManager.AddNumberParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.item);
                    var param = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    // An unwired offset input reads the persistent value 0.
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // SolveInstance fills this output with the three offsets as a list.
            pManager.AddGenericParameter("Offset End", "OE", "descripcion parametro", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only the EULA flag is checked here; there is no license check, so the component also
            // solves when the license is "free".
            if (MyCategoryIcon.typeEULA == "no"){
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            Component = this;
            GrasshopperDocument = OnPingDocument(); // Used to create Capsula de Asistencia

            // Assist with inputs
            if (Component.Params.Input[0].SourceCount == 0){
                // The string passed to ParamPanel here is "0", where the modifier components pass
                // "1".
                Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[1].SourceCount == 0){
                Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 1);
            }

            if (Component.Params.Input[2].SourceCount == 0){
                Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 2);
            }

            // Inputs
            double ONEdirec = -1;
            // There is no input-1 source check before reading, and any input that gives no data
            // ends the solve with no output.
            if (!DA.GetData(0, ref ONEdirec))
                return;

            double TWOdirec = -1;
            if (!DA.GetData(1, ref TWOdirec))
                return;

            double THREEdirec = -1;
            if (!DA.GetData(2, ref THREEdirec))
                return;


            // Write values to an array
            double[] Offset_end = new double[3];
                // Slots follow input order; for example, E-1 = 0.2, E-2 = 0 and E-3 = -0.1 give
                // 0.2, 0, -0.1.
                Offset_end[0] = ONEdirec;
                Offset_end[1] = TWOdirec;
                Offset_end[2] = THREEdirec;

            // Set the output variables
            DA.SetDataList(0, Offset_end);
        }
    }
}
