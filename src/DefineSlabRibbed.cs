/*
 * Grasshopper component that creates a ribbed slab section property in a SAFE model received
 * through the CSI input. RegisterInputParams builds thirteen inputs from two parallel tables, and
 * SolveInstance reads them back by the same indices. Each solve checks the license flags, hands
 * unconnected inputs to CapsulasDeAsistencia helpers and then reads every value. Only when Execute
 * is true does it set units, confirm the material exists, and call SetSlab, SetSlabRibbed and, if
 * wired, SetModifiers in that order, stopping at the first nonzero return. Both outputs are
 * written only after every call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using System.Drawing;
using Grasshopper;
using Herramientas;

namespace GH_SAFE
{
    public class DefineSlabRibbed : GH_Component
    {
        #region Fields

        /// <summary>
        /// Document holding this component, refreshed by OnPingDocument at the start of every solve
        /// and passed by reference to the CapsulasDeAsistencia helpers.
        /// </summary>
        private GH_Document GrasshopperDocument;
        /// <summary>
        /// Holds this component as IGH_Component so it can be passed by ref to the helpers; C# does
        /// not allow passing this by reference inside a class.
        /// </summary>
        private IGH_Component Component;

        #endregion

        #region Constructor

        /// <summary>
        /// Registers the component as Define Ribbed Slab, nickname DRS, in the CondorShell
        /// category.
        /// </summary>
        public DefineSlabRibbed() : base("Define Ribbed Slab", "DRS", "Define a ribbed slab", "CondorShell", "    Define")
        {
        }
        /// <summary>
        /// Fixed identifier Grasshopper uses to match saved definitions to this component type;
        /// changing it breaks instances already placed on canvases.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("40fccf3f-0917-4c75-a7ab-b748bb11d172"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return GH_SAFE.Properties.Resources.Define_ribbed_slab;
            }
        }
        /// <summary>
        /// Places the component in the tertiary group of its panel section.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        #endregion

        #region input/output

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each row holds the name, nickname and description of one input; the row order fixes
            // the input indices 0 to 12 that SolveInstance reads.
            string[,] Parametros_de_entrada = {
            { "Execute", "E", "Execute the operation" },
            { "CSI Model", "CSI", "CSI Safe model attached to Grasshopper" },
            { "Units", "U", "Units to define the section property" },
            { "Section Name", "S", "Name of section" },
            { "Modeling Type", "MT", "Choose between shell-thin, shell-thick, or membrane behavior" },
            { "Material Property", "MP", "Name of material property to be assign to the section" },
            { "Overall Depth", "h", "Overall depth of ribbed slab" },
            { "Slab Thickness", "hf", "Slab thickness" },
            { "Stem Width Top", "bf", "Stem width at top" },
            { "Stem Width Bottom", "bw", "Stem width at bottom" },
            { "Rib Spacing", "RS", "Rib spacing (Perpendicular to rib direction)" },
            { "Rib Direction", "RD", "This is the local axis that the rib direction is parallel to (1 or 2)" },

            { "Area Modifiers", "AM", "Property/Stiffness modifiers for analysis" }
            };

            // Entry i picks the parameter kind for row i of the table above, so both arrays must
            // keep the same length and order. For example, entry 6, double, makes Overall Depth a
            // number input with item access.
            string[] Data_type = { "bool", "generic", "int", "string", "int", "string", "double", "double", "double", "double", "double", "int", "List<double>" };

            // Counts registered inputs so that pManager[i] refers to the parameter added in the
            // same pass.
            int i = 0;
            foreach (var item in Data_type)
            {
                if (item == "bool")
                {
                    pManager.AddBooleanParameter(Parametros_de_entrada[i, 0], Parametros_de_entrada[i, 1], Parametros_de_entrada[i, 2], GH_ParamAccess.item);
                    // The cast holds because index i was created by AddBooleanParameter just
                    // above; every branch relies on the same pairing of Add call and cast type.
                    Param_Boolean p = (Param_Boolean)pManager[i];
                    p.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));
                }
                else if (item == "generic")
                {
                    pManager.AddGenericParameter(Parametros_de_entrada[i, 0], Parametros_de_entrada[i, 1], Parametros_de_entrada[i, 2], GH_ParamAccess.item);
                    Param_GenericObject p = (Param_GenericObject)pManager[i];
                    p.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }
                else if (item == "int")
                {
                    pManager.AddIntegerParameter(Parametros_de_entrada[i, 0], Parametros_de_entrada[i, 1], Parametros_de_entrada[i, 2], GH_ParamAccess.item);
                    Param_Integer p = (Param_Integer)pManager[i];
                    // Every integer input (Units, Modeling Type, Rib Direction) gets 10 as
                    // persistent data.
                    p.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
                }
                else if (item == "string")
                {
                    pManager.AddTextParameter(Parametros_de_entrada[i, 0], Parametros_de_entrada[i, 1], Parametros_de_entrada[i, 2], GH_ParamAccess.item);
                    Param_String p = (Param_String)pManager[i];
                    p.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
                }
                else if (item == "double")
                {
                    pManager.AddNumberParameter(Parametros_de_entrada[i, 0], Parametros_de_entrada[i, 1], Parametros_de_entrada[i, 2], GH_ParamAccess.item);
                    Param_Number p = (Param_Number)pManager[i];
                    p.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }
                else if (item == "List<double>")
                {
                    // Area Modifiers is the only input with list access and is read later with
                    // GetDataList.
                    pManager.AddNumberParameter(Parametros_de_entrada[i, 0], Parametros_de_entrada[i, 1], Parametros_de_entrada[i, 2], GH_ParamAccess.list);
                    Param_Number p = (Param_Number)pManager[i];
                    // The list input gets a single 0 as persistent data, so GetDataList succeeds
                    // while the modifier input is unconnected; that 0 is never written.
                    p.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }
                i++;
            }
        }

        /// <summary>
        /// Outputs pass the section name and the same model object on, so further components can
        /// chain after this one.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Section Name", "S", "Name of the new section created", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        #endregion

        #region Solution
        /// <summary>
        /// Runs on every solve of the component; any early return leaves both outputs empty for
        /// that solve.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // License gates come first, so a blocked copy never adds helpers or touches the model.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }

            // Ribbed slabs are refused under the free license; the solid slab component has no
            // such check.
            if (MyCategoryIcon.typeLicense == "free")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }

            #region default
            // Fields are refreshed here because the helper calls below take the component and
            // document by reference.
            Component = this;
            GrasshopperDocument = OnPingDocument();

            #region Capsulas

            // Each unconnected input among 0 and 2 to 11 is handed to a CapsulasDeAsistencia
            // helper together with a default value or option list and its input index; input 1,
            // the model, gets no helper and is checked after this block.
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
                CapsulasDeAsistencia.ParamPanel("slabRibbed1", ref Component, ref GrasshopperDocument, 3);
            }

            if (Component.Params.Input[4].SourceCount == 0)
            {
                List<string> shellTypeNames = new List<string>
                {"ShellThin", "ShellThick", "Membrane", "Layered",};
                // Modeling Type options are listed ShellThin, ShellThick, Membrane, Layered; the
                // integer that arrives is later cast straight to eShellType.
                CapsulasDeAsistencia.ParamList(shellTypeNames, 1, 0, ref Component, ref GrasshopperDocument, 4);
            }

            if (Component.Params.Input[5].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("4000Psi", ref Component, ref GrasshopperDocument, 5);
            }

            if (Component.Params.Input[6].SourceCount == 0)
            {
                // Default dimensions for Overall Depth, Slab Thickness, Stem Width Top, Stem Width
                // Bottom and Rib Spacing are passed to the helpers as text.
                CapsulasDeAsistencia.ParamPanel("11.1", ref Component, ref GrasshopperDocument, 6);
            }

            if (Component.Params.Input[7].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("22.2", ref Component, ref GrasshopperDocument, 7);
                 
            }

            if (Component.Params.Input[8].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("33.3", ref Component, ref GrasshopperDocument, 8);
            }

            if (Component.Params.Input[9].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("44.4", ref Component, ref GrasshopperDocument, 9);
            }

            if (Component.Params.Input[10].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("55.5", ref Component, ref GrasshopperDocument, 10);
            }

            if (Component.Params.Input[11].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("2", ref Component, ref GrasshopperDocument, 11);
            }

            #endregion

            // With no wire into the model input, there is no model to act on, so the solve stops
            // with a warning before any value is read.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }

            bool _execute = false;
            // Each GetData returns false when its input yields no usable value, and the solve then
            // ends without output.
            if (!DA.GetData(0, ref _execute)) return;

            Grasshopper.Kernel.Types.GH_ObjectWrapper ghModel = null;
            if (!DA.GetData(1, ref ghModel)) return;

            int unit = -1;
            if (!DA.GetData(2, ref unit)) return;

            string slabName = "";
            if (!DA.GetData(3, ref slabName)) return;

            int shellType = -1;
            if (!DA.GetData(4, ref shellType)) return;

            string mat = "";
            if (!DA.GetData(5, ref mat)) return;

            double h = -1;
            if (!DA.GetData(6, ref h)) return;

			double hf = -1;
			if (!DA.GetData(7, ref hf)) return;

			double bf = -1;
			if (!DA.GetData(8, ref bf)) return;

			double bw = -1;
			if (!DA.GetData(9, ref bw)) return;

			double RS = -1;
			if (!DA.GetData(10, ref RS)) return;

			int RD = -1;
			if (!DA.GetData(11, ref RD)) return;

			List<double> ModList = new List<double>();
			// The modifier list is read even when unconnected, in which case it holds the single
			// persistent 0.
			if (!DA.GetDataList(12, ModList)) return;

			#endregion

			// With Execute false, the inputs are read but the model is left unchanged and no
			// output is written.
			if (_execute)
            {
                int ret = 0;
                SAFEv1.cSapModel mySapModel = default(SAFEv1.cSapModel);
                SAFEv1.eShellType shellTypeV = default(SAFEv1.eShellType);
                // The integer inputs for units and modeling type are cast straight to the SAFE
                // enums eUnits and eShellType.
                SAFEv1.eUnits myunits = (SAFEv1.eUnits)unit;
                // The wrapper's Value is cast to cSapModel; any other object in it makes this cast
                // throw.
                mySapModel = (SAFEv1.cSapModel)ghModel.Value;

                shellTypeV = (SAFEv1.eShellType)shellType;

                // Present units are set first, ahead of every section call that passes dimensions.
                ret = mySapModel.SetPresentUnits(myunits);

                int NumberNames = 0;
                string[] PropMaterNames = new string[] {};
                // Fetches every material name defined in the model into PropMaterNames for the
                // lookup below.
                ret = mySapModel.PropMaterial.GetNameList(ref NumberNames, ref PropMaterNames);

                // The match is exact and case-sensitive: with a model material named 4000Psi, an
                // input of 4000psi gives -1 and the solve stops here, before any section is
                // created.
                int indexMat = Array.IndexOf(PropMaterNames, mat);
                if(indexMat == -1) {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        mat + " is not defined in the model");
                    return;
                }

                // Creates the section with the Ribbed slab type, passing hf (the slab thickness)
                // as its thickness argument; the overall depth h goes only to SetSlabRibbed.
                ret = mySapModel.PropArea.SetSlab(slabName,
		            SAFEv1.eSlabType.Ribbed,
		            shellTypeV, mat, hf);

                if (ret != 0){
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                    return;
                }

				// Runs only after SetSlab returned 0 and sends the rib geometry for the same
				// slabName: overall depth, slab thickness, top and bottom stem widths, rib spacing
				// and rib direction.
				ret = mySapModel.PropArea.SetSlabRibbed(slabName,
					h, hf, bf, bw, RS, RD);

                if (ret != 0){
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                    return;
                }

				double[] modifiers = ModList.ToArray();
				// When Area Modifiers has no wire, ret is set to 0 and SetModifiers is not called,
				// so no modifiers are sent.
				ret = Component.Params.Input[12].SourceCount == 0 ? 0 : mySapModel.PropArea.SetModifiers(slabName, ref modifiers);

				if (ret != 0){
					Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
					return;
				}

				// Reached only when every call returned 0; the model object passed on is the one
				// just changed.
				DA.SetData(0, slabName);
                DA.SetData(1, mySapModel);
            }

        }

        #endregion
    }

}
