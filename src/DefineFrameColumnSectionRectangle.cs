/*
 * Defines a rectangular column frame section in a CSI SAFE model that arrives through a
 * Grasshopper wire. The flow matches the beam component except for three points: there is an extra
 * license gate, there is no reinforcement step, and only one material is checked. SolveInstance
 * first hands unwired inputs to the Herramientas.CapsulasDeAsistencia helpers and then reads every
 * input. Only when Execute is true does it set units, confirm the material exists, call
 * SetRectangle and, if modifiers are wired, SetModifiers. Any failed step stops with an error and
 * leaves both outputs unset.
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
    /// Inputs and outputs are addressed by fixed index in SolveInstance, so registration order and
    /// those indices must stay in step.
    /// </summary>
    public class DefineFrameColumnSectionRectangle : GH_Component
    {
        /// <summary>
        /// Reassigned on every solve because the helpers take it by ref along with the component
        /// and an input index.
        /// </summary>
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        public DefineFrameColumnSectionRectangle()
            : base("Define Frame Column", "DFC",
                  "Define a column section",
                  "CondorShell", "    Define")
        {
        }

        /// <summary>
        /// Fixed identifier that Grasshopper uses to match saved definitions to this component, so
        /// it must not change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("eb9bfd21-d97c-4dcd-8d89-2088b4310175"); }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Define_frame_column;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Registers eight inputs, indices 0 to 7, each with persistent default data so it holds a
        /// value when unwired; Modifiers sits at index 7 here rather than 11.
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
            pManager.AddNumberParameter("Modifiers", "M", "Property/Stiffness modifiers for analysis", GH_ParamAccess.list);
            /// Agregando el volor por defecto
            ((Grasshopper.Kernel.Parameters.Param_Boolean)(pManager[0])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(false));
            ((Grasshopper.Kernel.Parameters.Param_GenericObject)(pManager[1])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
            ((Grasshopper.Kernel.Parameters.Param_Integer)(pManager[2])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
            ((Grasshopper.Kernel.Parameters.Param_String)(pManager[3])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
            ((Grasshopper.Kernel.Parameters.Param_String)(pManager[4])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
            ((Grasshopper.Kernel.Parameters.Param_Number)(pManager[5])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
            ((Grasshopper.Kernel.Parameters.Param_Number)(pManager[6])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
            ((Grasshopper.Kernel.Parameters.Param_Number)(pManager[7])).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Section Name", "S", "Name of the new section created", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        /// <summary>
        /// Runs the gate checks, then helper placement, then data reading, then the model calls
        /// that happen only when Execute is true.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            // Besides the EULA gate, this component refuses to run when the license flag reads
            // "free".
            if (MyCategoryIcon.typeLicense == "free")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }
            Component = this;
            GrasshopperDocument = OnPingDocument();
            // Unwired inputs are handed to helpers before any read, with Execute given false so
            // nothing acts on the model at once.
            if (Component.Params.Input[0].SourceCount == 0)
            { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
            if (Component.Params.Input[2].SourceCount == 0)
            {
                // The Units input is still read as an integer and cast straight to eUnits, so this
                // text list does not itself set the units.
                List<string> UnidadMandatoria = new List<string> { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                Herramientas.CapsulasDeAsistencia.ParamList(UnidadMandatoria, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }
            if (Component.Params.Input[3].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("Col1", ref Component, ref GrasshopperDocument, 3);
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
            // The helper calls above still run when no model is wired; this check then warns and
            // returns before any data is read.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }
            bool _execute = false;
            // Each failed read returns silently, leaving outputs unset.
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
            List<double> _Modifiers = new List<double>();
            if (!DA.GetDataList(7, _Modifiers)) { return; }
            // With Execute false the model is not touched and outputs stay empty.
            if (_execute)
            {
                cSapModel myModel;
                int ret = 0;
                eUnits _unit = (eUnits)_unitNumber;
                // The wrapped value must be a cSapModel or this cast throws.
                myModel = (cSapModel)gH_Wrapper.Value;
                // Depth and Width are taken in the units set here; Depth 20 and Width 15 reach
                // SetRectangle as t3 = 20 and t2 = 15.
                ret = myModel.SetPresentUnits(_unit);
                int Count_Mat = 0;
                string[] Vector_Mat = new string[] { };
                ret = myModel.PropMaterial.GetNameList(ref Count_Mat, ref Vector_Mat, default(eMatType));
                // Exact, case-sensitive lookup of the single section material in the model's
                // material name list.
                int idxMat = Array.IndexOf(Vector_Mat, _MatProperty);
                if (idxMat == -1)
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, _MatProperty + " is not defined in the model");
                    return;
                }
                // A nonzero return code from this call is treated as rejected data.
                ret = myModel.PropFrame.SetRectangle(_name, _MatProperty, _t3, _t2, -1, "", "");

                if (ret != 0)
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                    return;
                }
                // Modifiers are sent only when wired, so the persistent 0.0 default is never
                // applied; the array copy is needed because SetModifiers takes it by ref.
                if (Component.Params.Input[7].SourceCount != 0)
                {
                    double[] aux = _Modifiers.ToArray();
                    ret = myModel.PropFrame.SetModifiers(_name, ref aux);
                    if (ret != 0)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                        return;
                    }
                }
                // The same model object is passed on so later components act on the model that now
                // holds the section.
                DA.SetData(0, _name);
                DA.SetData(1, myModel);
            }

        }
    }
}
