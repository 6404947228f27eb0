/*
 * Grasshopper component that launches a new SAFE process through the COM helper, starts a blank
 * model in the chosen units and outputs its cSapModel. It is blocked when the EULA is not accepted
 * or the license type is free. SolveInstance wires helper widgets to any empty input, a false
 * toggle for Execute and a unit list for Units, then reads both inputs and creates the model only
 * while Execute is true. Each solve with Execute true starts another process.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;
using SAFEv1;
using System.Drawing;
using GH_SAFE.Properties;


namespace GH_SAFE
{
    public class GralFunctions_NewInstance : GH_Component
    {
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        /// <summary>
        /// Initializes a new instance of the GralFunctions_NewInstance class.
        /// </summary>
        public GralFunctions_NewInstance()
          : base("New Instance", "NI", "Create a new instance of CSI Safe", "CondorShell", "     General")
        {
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("363ae7f6-16ab-41e1-85cd-a2bff1e2564f"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.New_Instance;
            }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The defaults of false and 1 apply until a source is connected.
            pManager.AddBooleanParameter("Execute", "E", "Bool toogle to confirm execution", GH_ParamAccess.item, false);
            pManager.AddIntegerParameter("Units", "U", "Units for the new Safe model", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
            }
            else if (MyCategoryIcon.typeLicense == "free")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
            }
            else
            {
                ///ASISTENCIA DE INGRESO
                Component = this;
                GrasshopperDocument = OnPingDocument();
                if (Component.Params.Input[0].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
                if (Component.Params.Input[1].SourceCount == 0)
                {
                    // The integer chosen from this list is cast straight to eUnits, so the order
                    // of the entries decides which unit system is used.
                    List<string> theList = new List<string>()
                {
                        "lb_in_F",
                        "lb_ft_F",
                        "kip_in_F",
                        "kip_ft_F",
                        "kN_mm_C",
                        "kN_m_C",
                        "kgf_mm_C",
                        "kgf_m_C",
                        "N_mm_C",
                        "N_m_C ",
                        "Ton_mm_C",
                        "Ton_m_C",
                        "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C"
                };
                    // Herramientas.CapsulasDeAsistencia.ParamList receives the names together with
                    // the arguments 1 and 0 and input index 1.
                    Herramientas.CapsulasDeAsistencia.ParamList(theList, 1, 0, ref Component, ref GrasshopperDocument, 1);
                }

                //INGRESO DE COMPONENTE
                bool Execute = false;
                if (!DA.GetData<bool>(0, ref Execute)) { return; }
                // The -1 is only a starting value; GetData either overwrites it or the solve
                // returns.
                int FUnits = -1;
                if (!DA.GetData<int>(1, ref FUnits)) { return; }

                ///SECUENCIA

                if (Execute)
                {
                    try
                    {
                        cHelper GH_cHelper;
                        cOAPI GH_cOAPI;
                        cSapModel GH_cSapModel;
                        int Ret;
                        // An enum cast accepts any integer, so a value outside the listed entries
                        // reaches InitializeNewModel unchanged.
                        eUnits GH_Units = (eUnits)FUnits;
                        GH_cHelper = new Helper();
                        // CreateObjectProgID builds a new instance from the ProgID rather than
                        // attaching to a running one.
                        GH_cOAPI = GH_cHelper.CreateObjectProgID("CSI.SAFE.API.ETABSObject");
                        // The model is output only when ApplicationStart and InitializeNewModel
                        // both return 0.
                        Ret = GH_cOAPI.ApplicationStart();
                        GH_cSapModel = GH_cOAPI.SapModel;
                        // OR-ing the two return codes keeps Ret at zero only when both calls
                        // succeed; for example, 0 | 1 gives 1 and stops the solve before any
                        // output.
                        Ret |= GH_cSapModel.InitializeNewModel(GH_Units);
                        if (Ret != 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                        var units = GH_cSapModel.GetPresentUnits();
                        DA.SetData(0, GH_cSapModel);
                        
                    }
                    catch (Exception)
                    {
                        // Any exception, including a failed launch, ends in a modal dialog and no
                        // output.
                        System.Windows.Forms.MessageBox.Show("No running instance of the program found or failed to attach.");
                    }
                    
                }
            }
           
        }

    
    }
}
