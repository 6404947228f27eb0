using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using GH_SAFE.Properties;

namespace GH_SAFE
{
    public class ArraySpringStiffness : GH_Component
    {
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        /// <summary>
        ///     Initializes a new instance of the ArraySpringStiffness class.
        /// </summary>
        public ArraySpringStiffness()
            : base("Spring Stiffness", "SS", "Array of six spring stiffness values", "CondorShell", "    Define")
        {
        }

        /// <summary>
        ///     Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("c0907cf2-eff4-46b7-9c7e-6d43b628167c");

        /// <summary>
        ///     The Exposure property controls where in the panel a component icon
        ///     will appear. There are seven possible locations (primary to septenary),
        ///     each of which can be combined with the GH_Exposure.obscure flag, which
        ///     ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        ///     Provides an Icon for every component that will be visible in the User Interface.
        ///     Icons need to be 24x24 pixels.
        ///     You can add image files to your project resources and access them like this:
        ///     return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Spring_stiffness; }
        }


        /// <summary>
        ///     Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager){
            // Each entry is name, nickname and description. The order sets the input indices that
            // SolveInstance reads, from 0 for U1 through 5 for R3.
            var varParam = new List<List<string>>(){
                new List<string>(){"Translation X", "U1", "Spring stiffness translation X"},
                new List<string>(){"Translation Y", "U2", "Spring stiffness translation Y"},
                new List<string>(){"Translation Z (Linear)", "U3", "Spring stiffness translation Z"},
                new List<string>(){"Rotation about X-Axis", "R1", "Spring stiffness rotation about X-Axis"},
                new List<string>(){"Rotation about Y-Axis", "R2", "Spring stiffness rotation about Y-Axis"},
                new List<string>(){"Rotation about Z-Axis", "R3", "Spring stiffness rotation about Z-Axis"},
            };

            // Must have one entry for each row of varParam. The text selects which registration
            // branch runs; all six here are numbers with a persistent default of 0.
            var varParamType = new List<string>(){"double","double","double","double","double","double"}; //   bool, object, int, List<string>, string, double

            for (int i = 0; i < varParam.Count; i++)
            {
                // The input is registered before the cast, so Params.Input[i] already exists; the
                // cast relies on i matching the registration order.
                if (varParamType[i] == "bool") { pManager.AddBooleanParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.item); Grasshopper.Kernel.Parameters.Param_Boolean inputParam = (Grasshopper.Kernel.Parameters.Param_Boolean)this.Params.Input[i];  inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true)); }
                else if (varParamType[i] == "generic") { pManager.AddGenericParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.item); Grasshopper.Kernel.Parameters.Param_GenericObject inputParam = (Grasshopper.Kernel.Parameters.Param_GenericObject)this.Params.Input[i]; inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper()); }
                else if (varParamType[i] == "int") { pManager.AddIntegerParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.item); Grasshopper.Kernel.Parameters.Param_Integer inputParam = (Grasshopper.Kernel.Parameters.Param_Integer)this.Params.Input[i]; inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10)); }
                else if (varParamType[i] == "string") { pManager.AddTextParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.item); Grasshopper.Kernel.Parameters.Param_String inputParam = (Grasshopper.Kernel.Parameters.Param_String)this.Params.Input[i]; inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test")); } 
                else if (varParamType[i] == "double") { pManager.AddNumberParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.item); Grasshopper.Kernel.Parameters.Param_Number inputParam = (Grasshopper.Kernel.Parameters.Param_Number)this.Params.Input[i]; inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.00)); } 
                else if (varParamType[i] == "List<double>") { pManager.AddNumberParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.list); Grasshopper.Kernel.Parameters.Param_Number inputParam = (Grasshopper.Kernel.Parameters.Param_Number)this.Params.Input[i]; inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.00)); }
            }
        }


        /// <summary>
        ///     Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Spring Stiffness", "k", "Spring stiffness array", GH_ParamAccess.item);
        }

        /// <summary>
        ///     This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">
        ///     The DA object can be used to retrieve data from input parameters and
        ///     to store data in output parameters.
        /// </param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The EULA check comes before the licence check, so a user who has not accepted sees
            // only the EULA error. The free licence blocks this component entirely.
            if (MyCategoryIcon.typeEULA == "no") {this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");}
            else if (MyCategoryIcon.typeLicense == "free") {this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");}
            else
            {
                Component = this;

                GrasshopperDocument = OnPingDocument();

                // Each unconnected input gets a panel holding "0". The test relies on SourceCount,
                // so once a panel is wired it is not added again on later solves.
                if (Component.Params.Input[0].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 0); }
                if (Component.Params.Input[1].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 1); }
                if (Component.Params.Input[2].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 2); }
                if (Component.Params.Input[3].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 3); }
                if (Component.Params.Input[4].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 4); }
                if (Component.Params.Input[5].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 5); }


                if (Component.Params.Input[1].SourceCount == 0) { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); return; }

                // Any input that fails to give a value ends the solve with no output set.
                double RU1 = 0.00;                          if (!DA.GetData(0, ref RU1)) return;
                double RU2 = 0.00;                          if (!DA.GetData(1, ref RU2)) return;
                double RU3 = 0.00;                          if (!DA.GetData(2, ref RU3)) return;
                double RR1 = 0.00;                          if (!DA.GetData(3, ref RR1)) return;
                double RR2 = 0.00;                          if (!DA.GetData(4, ref RR2)) return;
                double RR3 = 0.00;                          if (!DA.GetData(5, ref RR3)) return;

                double[] springStiffnessArray = new double[6];
                springStiffnessArray[0] = RU1;
                springStiffnessArray[1] = RU2;
                springStiffnessArray[2] = RU3;
                springStiffnessArray[3] = RR1;
                springStiffnessArray[4] = RR2;
                springStiffnessArray[5] = RR3;

                // Six values in the order U1, U2, U3, R1, R2, R3 are sent through an output that
                // was registered with item access.
                DA.SetDataList(0, springStiffnessArray);
            }    
        }
    }
}
