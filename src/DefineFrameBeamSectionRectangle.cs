/*
 * Defines a rectangular beam frame section with beam reinforcement in a CSI SAFE model that
 * arrives through a Grasshopper wire. On each solve, SolveInstance first hands every unwired input
 * to the Herramientas.CapsulasDeAsistencia helpers. It then reads all inputs, and only when
 * Execute is true does it touch the model. In that case it sets the model units, checks that the
 * section, longitudinal bar and tie materials exist, and calls SetRectangle, SetRebarBeam and, if
 * modifiers are wired, SetModifiers in that order. Any failed step stops with an error and leaves
 * both outputs unset. On success the section name and the same model object are passed downstream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Herramientas;
using SAFEv1;




namespace GH_SAFE
{
    /// <summary>
    /// Grasshopper component whose inputs and outputs are addressed by fixed index in
    /// SolveInstance, so registration order and those indices must stay in step.
    /// </summary>
    public class DefineFrameBeamSectionRectangle : GH_Component
    {
        /// <summary>
        /// Reassigned at the start of every solve, because the helpers take it by ref together with
        /// the component and an input index.
        /// </summary>
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        public DefineFrameBeamSectionRectangle()
            : base("Define Frame Beam", "DFB",
                  "Define a beam section",
                  "CondorShell", "    Define")
        {
        }

        /// <summary>
        /// Fixed identifier that Grasshopper uses to match saved definitions to this component, so
        /// it must not change once definitions exist.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("2a81265f-f26f-4f39-98de-e0c2c94c6e48"); }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Define_frame_beam;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Registers twelve inputs, indices 0 to 11, and gives each one persistent default data so
        /// it holds a value even when nothing is wired to it.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Execute", "E", "Execute the operation", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Units", "U", "Units to define the section property", GH_ParamAccess.item);
            pManager.AddTextParameter("Section Name", "S", "Name of section", GH_ParamAccess.item);
            pManager.AddTextParameter("Material Property", "MP", "Name of material property to be assign to the section", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "h", "Depth of the beam", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "b", "Width of the beam", GH_ParamAccess.item);
            pManager.AddTextParameter("Long Bars", "LB", "Name of material property for the longitudinal reinforcement", GH_ParamAccess.item);
            pManager.AddTextParameter("Ties", "T", "Name of material property for the confinement reinforcement (Ties)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Cover Top", "CT", "Reinforcement  cover for top bars to the centroid of the bar", GH_ParamAccess.item);
            pManager.AddNumberParameter("Cover Bottom", "CB", "Reinforcement cover for bottom bars to the centroid of the bar", GH_ParamAccess.item);
            pManager.AddNumberParameter("Modifiers", "M", "Property/Stiffness modifiers for analysis", GH_ParamAccess.list);
            /// Agregando el volor por defecto
            ((Grasshopper.Kernel.Parameters.Param_Boolean)(pManager[0])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(false));
            ((Grasshopper.Kernel.Parameters.Param_GenericObject)(pManager[1])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
            ((Grasshopper.Kernel.Parameters.Param_Integer)(pManager[2])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
            ((Grasshopper.Kernel.Parameters.Param_String)(pManager[3])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
            ((Grasshopper.Kernel.Parameters.Param_String)(pManager[4])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
            ((Grasshopper.Kernel.Parameters.Param_Number)(pManager[5])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
            ((Grasshopper.Kernel.Parameters.Param_Number)(pManager[6])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
            ((Grasshopper.Kernel.Parameters.Param_String)(pManager[7])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
            ((Grasshopper.Kernel.Parameters.Param_String)(pManager[8])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
            ((Grasshopper.Kernel.Parameters.Param_Number)(pManager[9])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
            ((Grasshopper.Kernel.Parameters.Param_Number)(pManager[10])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
            ((Grasshopper.Kernel.Parameters.Param_Number)(pManager[11])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
        }

        /// <summary>
        /// Output 0 carries the section name and output 1 the model; both are set only at the end
        /// of a fully successful Execute run.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Section Name", "S", "Name of the new section created", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }
        /// <summary>
        /// Flow is gate checks, then helper placement for unwired inputs, then data reading, then
        /// the model calls that run only when Execute is true.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Stops before any input is touched when the EULA flag in MyCategoryIcon reads "no".
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            Component = this;
            GrasshopperDocument = OnPingDocument();
            // Each unwired input is handed to a helper before any data is read, with Execute given
            // false so the component does not act on the model at once.
            if (Component.Params.Input[0].SourceCount == 0)
            { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
            if (Component.Params.Input[2].SourceCount == 0)
            {
                // This text list goes to the helper, but the Units input is read as an integer and
                // later cast straight to eUnits, so the integer decides the units.
                List<string> UnidadMandatoria = new List<string> { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                Herramientas.CapsulasDeAsistencia.ParamList(UnidadMandatoria, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }
            if (Component.Params.Input[3].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("Sec1", ref Component, ref GrasshopperDocument, 3);
            }
            if (Component.Params.Input[4].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("4000Psi", ref Component, ref GrasshopperDocument, 4);
            }
            if (Component.Params.Input[5].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("20", ref Component, ref GrasshopperDocument, 5);
            }
            if (Component.Params.Input[6].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("15", ref Component, ref GrasshopperDocument, 6);
            }
            if (Component.Params.Input[7].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("A615Gr60", ref Component, ref GrasshopperDocument, 7);
            }
            if (Component.Params.Input[8].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("A615Gr60", ref Component, ref GrasshopperDocument, 8);
            }
            if (Component.Params.Input[9].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("3", ref Component, ref GrasshopperDocument, 9);
            }
            if (Component.Params.Input[10].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 10);
            }
            // The model check comes after the helper calls, so those still run when no model is
            // wired; without a model the component warns and returns before reading anything.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }
            bool _execute = false;
            // Every failed read returns without a message and without setting outputs.
            if (!DA.GetData(0, ref _execute)) { return; }
            GH_ObjectWrapper gH_Wrapper = null;
            if (!DA.GetData(1, ref gH_Wrapper)) { return; }
            int _unitNumber = -1;
            if (!DA.GetData(2, ref _unitNumber)) { return; }
            string _name = "";
            if (!DA.GetData(3, ref _name)) { return; }
            string _MatProperty = "";
            if (!DA.GetData(4, ref _MatProperty)) { return; }
            double _t3 = -1;
            if (!DA.GetData(5, ref _t3)) { return; }
            double _t2 = -1;
            if (!DA.GetData(6, ref _t2)) { return; }
            string _LongProperty = "";
            if (!DA.GetData(7, ref _LongProperty)) { return; }
            string _TiesProperty = "";
            if (!DA.GetData(8, ref _TiesProperty)) { return; }
            double _CoverTop = -1;
            if (!DA.GetData(9, ref _CoverTop)) { return; }
            double _CoverBot = -1;
            if (!DA.GetData(10, ref _CoverBot)) { return; }
            List<double> _Modifiers = new List<double>();
            // Modifiers is read as a list; when unwired it falls back to the persistent single
            // 0.0.
            if (!DA.GetDataList(11, _Modifiers)) { return; }
            // With Execute false, all inputs are read but the model is left untouched and outputs
            // stay empty.
            if (_execute)
            {
                cSapModel myModel;
                int ret = 0;
                eUnits _unit = (eUnits)_unitNumber;
                // The wrapped value must be a cSapModel; any other object makes this cast throw.
                myModel = (cSapModel)gH_Wrapper.Value;
                // Units are switched before the section calls, so Depth, Width and both covers are
                // taken in these units; for example Depth 20 and Width 15 become t3 = 20 and t2 =
                // 15 in the chosen system.
                ret = myModel.SetPresentUnits(_unit);                
                int Count_Mat = 0;
                string[] Vector_Mat = new string[] { };
                // One material name list serves all three lookups below.
                ret = myModel.PropMaterial.GetNameList(ref Count_Mat, ref Vector_Mat, default(eMatType));
                // Array.IndexOf matches with exact, case-sensitive string equality, so "4000psi"
                // would not find "4000Psi".
                int idxMat = Array.IndexOf(Vector_Mat, _MatProperty);
                if (idxMat == -1)
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, _MatProperty + " is not defined in the model");
                    return;
                }
                // Bar and tie materials are checked against the same list, and each check returns
                // at its first missing name, so only one missing material is reported per run.
                int idxLong = Array.IndexOf(Vector_Mat, _LongProperty);
                if (idxLong == -1)
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, _LongProperty + " is not defined in the model");
                    return;
                }
                int idxTies = Array.IndexOf(Vector_Mat, _TiesProperty);
                if (idxTies == -1)
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, _TiesProperty + " is not defined in the model");
                    return;
                }
                // Depth goes in as t3 and width as t2; a nonzero return code is treated as
                // rejected data.
                ret = myModel.PropFrame.SetRectangle(_name, _MatProperty, _t3, _t2, -1, "", "");                
                
                if (ret != 0)
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                    return;
                }
                // Runs only after SetRectangle succeeded and names the section by the same _name,
                // attaching the bar and tie materials and the top and bottom covers.
                ret = myModel.PropFrame.SetRebarBeam(_name,
                    _LongProperty,
                    _TiesProperty,
                    _CoverTop,
                    _CoverBot,0.0,0.0,0.0,0.0);
                if (ret != 0)
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                    return;
                }
                // Modifiers are sent only when the input is wired, so the persistent default of a
                // single 0.0 is never applied; the list becomes an array because SetModifiers
                // takes it by ref.
                if (Component.Params.Input[11].SourceCount != 0) 
                {
                    double[] aux = _Modifiers.ToArray();
                    ret = myModel.PropFrame.SetModifiers(_name, ref aux);
                    if (ret != 0)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                        return;
                    }
                }
                // The same model object is passed on so later components act on the model now
                // holding the new section.
                DA.SetData(0, _name);
                DA.SetData(1, myModel);
            }
            
        }
    }
}
