/*
 * Grasshopper component that adds a flat slab section property of type slab, drop, mat or footing
 * to a SAFE model received on the CSI input. Inputs are registered one by one with persistent
 * defaults. SolveInstance checks the EULA flag, hands unconnected inputs to CapsulasDeAsistencia
 * helpers and then reads all nine inputs by index. Only when Execute is true does it set units,
 * confirm the material exists, call SetSlab and, if the modifier input is wired, SetModifiers,
 * ending at the first nonzero return. Both outputs are written only after these calls succeed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel.Types;
using Herramientas;

namespace GH_SAFE
{
    public class DefineSlabSolid : GH_Component
    {
        #region Fields

        /// <summary>
        /// Document of this component, refreshed by OnPingDocument on each solve and handed by
        /// reference to the helpers.
        /// </summary>
        private GH_Document GrasshopperDocument;
        /// <summary>
        /// Stores this component as IGH_Component because the helpers take it by ref, which this
        /// cannot be inside a class.
        /// </summary>
        private IGH_Component Component;

        #endregion

        #region Constructor

        /// <summary>
        /// Registers the component as Define Slab, nickname DS, in the CondorShell category.
        /// </summary>
        public DefineSlabSolid() : base("Define Slab", "DS", "Define a flat slab", "CondorShell", "    Define")
        {
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("053c41d7-f7ed-4981-86ad-785f5d1b235b"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return GH_SAFE.Properties.Resources.Define_slab_2;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        #endregion

        #region input/output

        /// <summary>
        /// Inputs are added in order, so positions 0 to 8 are the indices used by the casts below
        /// and by SolveInstance.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Execute", "E", "Execute the operation", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Units", "U", "Units to define the section property", GH_ParamAccess.item);
            pManager.AddTextParameter("Section Name", "S", "Name of section", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Slab Type", "ST", "Define the type of flat slab", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Modeling Type", "MT", "Choose between shell-thin, shell-thick, or membrane behavior", GH_ParamAccess.item);
            pManager.AddTextParameter("Material Property", "MP", "Name of material property to be assign to the section", GH_ParamAccess.item);
            pManager.AddNumberParameter("Slab Thickness", "h", "Depth of the slab", GH_ParamAccess.item);
            pManager.AddNumberParameter("Area Modifiers", "AM", "Property/Stiffness modifiers for analysis", GH_ParamAccess.list);

            // Each cast matches the Add call at the same index; reordering the Add calls without
            // moving these casts would make a cast throw.
            Param_Boolean pExecute = (Param_Boolean)pManager[0];
            // Execute defaults to false here, unlike the ribbed component, which defaults it to
            // true.
            pExecute.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(false));

            Param_GenericObject pModel = (Param_GenericObject)pManager[1];
            pModel.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());

            Param_Integer pUnits = (Param_Integer)pManager[2];
            pUnits.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));

            Param_String pName = (Param_String)pManager[3];
            pName.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));

            Param_Integer pSlabType = (Param_Integer)pManager[4];
            // Slab Type and Modeling Type both get 10 as persistent data, like Units.
            pSlabType.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));

            Param_Integer pShellType = (Param_Integer)pManager[5];
            pShellType.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));

            Param_String pMaterial = (Param_String)pManager[6];
            pMaterial.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));

            Param_Number pThickness = (Param_Number)pManager[7];
            pThickness.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));

            Param_Number pModifiers = (Param_Number)pManager[8];
            // A single 0 lets GetDataList(8) succeed while Area Modifiers is unconnected.
            pModifiers.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Section Name", "S", "Name of the new section created", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        #endregion

        #region Solution
        /// <summary>
        /// Any early return leaves the outputs empty for this solve.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only the EULA flag is checked; this component has no free-license gate.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }

            #region default
            // Refreshed here because the helper calls take both fields by ref.
            Component = this;
            GrasshopperDocument = OnPingDocument();

            #region Capsulas

            // Unconnected inputs 0 and 2 to 7 get helpers with defaults; the model input 1 and the
            // modifier input 8 get none.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[2].SourceCount == 0)
            {
                List<string> Units = new List<string> { "lb_in_F", "lb_ft_F",
                        "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C",
                        "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C",
                        "Ton_m_C", "kN_cm_C", "kgf_cm_C",
                        "N_cm_C", "Ton_cm_C" };

                CapsulasDeAsistencia.ParamList(Units, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }

            if (Component.Params.Input[3].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("slabSection1", ref Component, ref GrasshopperDocument, 3);
            }

            if (Component.Params.Input[4].SourceCount == 0)
            {
                List<string> sList = new List<string> 
                {"Slab", "Drop", "Mat",
                        "Footing"};
                // Slab type options are listed Slab, Drop, Mat, Footing; the integer received is
                // later cast straight to eSlabType.
                CapsulasDeAsistencia.ParamList(sList, 0, 0, ref Component, ref GrasshopperDocument, 4);
            }

            if (Component.Params.Input[5].SourceCount == 0)
            {
                List<string> sList = new List<string>
                {"ShellThin", "ShellThick", "Membrane", "Layered",};
                CapsulasDeAsistencia.ParamList(sList, 1, 0, ref Component, ref GrasshopperDocument, 5);
            }

            if (Component.Params.Input[6].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("4000Psi", ref Component, ref GrasshopperDocument, 6);
            }

            if (Component.Params.Input[7].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("20", ref Component, ref GrasshopperDocument, 7);
            }

            #endregion

            // A missing model wire ends the solve with a warning before any input is read.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }

            bool _execute = false;
            // A false GetData return means no usable value arrived, and the solve stops without a
            // message.
            if (!DA.GetData(0, ref _execute)) return;

            Grasshopper.Kernel.Types.GH_ObjectWrapper ghModel = null;
            if (!DA.GetData(1, ref ghModel)) return;

            int unit = -1;
            if (!DA.GetData(2, ref unit)) return;

            string slabName = "";
            if (!DA.GetData(3, ref slabName)) return;

            int slabType = -1;
            if (!DA.GetData(4, ref slabType)) return;

            int shellType = -1;
            if (!DA.GetData(5, ref shellType)) return;

            string mat = "";
            if (!DA.GetData(6, ref mat)) return;

            double h = -1;
            if (!DA.GetData(7, ref h)) return;

            List<double> ModList = new List<double>();
            if (!DA.GetDataList(8, ModList)) return;
            #endregion

            // With Execute false, nothing is sent to the model and no output is produced.
            if (_execute)
            {
                int ret = 0;
                SAFEv1.cSapModel mySapModel = default(SAFEv1.cSapModel);
                SAFEv1.eSlabType slabTypeV = default(SAFEv1.eSlabType);
                SAFEv1.eShellType shellTypeV = default(SAFEv1.eShellType);
                SAFEv1.eUnits myunits = (SAFEv1.eUnits)unit;
                // The cast throws if the wrapper holds anything other than a cSapModel.
                mySapModel = (SAFEv1.cSapModel)ghModel.Value;

                // The slab type and modeling type integers are cast straight to eSlabType and
                // eShellType.
                slabTypeV = (SAFEv1.eSlabType)slabType;
                shellTypeV = (SAFEv1.eShellType)shellType;

                // Present units are set before SetSlab, which receives the thickness h.
                ret = mySapModel.SetPresentUnits(myunits);

                int NumberNames = 0;
                string[] PropMaterNames = new string[] {};
                ret = mySapModel.PropMaterial.GetNameList(ref NumberNames, ref PropMaterNames);

                // The lookup is exact and case-sensitive; a name absent from the model stops the
                // solve before any section is defined.
                int indexMat = Array.IndexOf(PropMaterNames, mat);
                if(indexMat == -1) {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        mat + " is not defined in the model");
                    return;
                }

                // Defines section slabName with the chosen slab type, modeling type, material and
                // thickness h.
                ret = mySapModel.PropArea.SetSlab(slabName,
		            slabTypeV,
		            shellTypeV, mat, h);

                if (ret != 0){
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                    return;
                }

                // Modifiers are sent only when input 8 is wired; otherwise the persistent list
                // holding 0 is ignored.
                if(Component.Params.Input[8].SourceCount != 0){
                    double[] modifiers = ModList.ToArray();
                    ret = mySapModel.PropArea.SetModifiers(slabName, ref modifiers);

                    if (ret != 0){
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                        return;
                    }
                }
                
                // Reached only when SetSlab and any SetModifiers call returned 0; the changed
                // model is passed on to further components.
                DA.SetData(0, slabName);
                DA.SetData(1, mySapModel);
            }
        }

        #endregion
    }

}
