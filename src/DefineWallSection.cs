/*
 * Creates a wall area property in a structural model received through a Grasshopper input, then
 * returns the section name and the same model object. RegisterInputParams declares nine inputs
 * from two parallel lists, whose positions are the indices SolveInstance uses with Params.Input[i]
 * and GetData, so all of these must stay in step. Each solve checks the static EULA flag and gives
 * defaults to inputs 0 and 2 through 7 when nothing is wired to them. The model API is called only
 * when the model is connected and Execute is true, in this order: units, material lookup, SetWall,
 * then modifiers. The first nonzero return ends the chain with an error.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace GH_SAFE
{
    public class DefineWallSection : GH_Component
    {
        /// <summary>
        /// Refreshed from OnPingDocument on each solve and passed by ref to the helper calls that
        /// handle unconnected inputs.
        /// </summary>
        private GH_Document GrasshopperDocument;
        /// <summary>
        /// Holds this component in a variable so it can be passed by ref, which `this` cannot be
        /// inside a class.
        /// </summary>
        private IGH_Component Component;

        public DefineWallSection() : base("Define Wall", "DWS", "Define a wall section", "CondorShell", "    Define") { }
        /// <summary>
        /// Saved definitions find this component type by this GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("e26fe3d2-7c42-46f7-a1b8-207774b7ca66");
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.Define_wall;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Entry i gives the name, nickname and description of input i, matching GetData(i) and
            // Params.Input[i] in SolveInstance.
            List<List<string>> names = new List<List<string>>
            {
                new List<string> {"Execute","SSS","Execute the operation" },
                new List<string> {"CSI Model", "CSI", "CSI Safe model attached to Grasshopper" },
                new List<string> {"Units", "U", "Units to define the section property" },
                new List<string> {"Section Name", "S", "Name of section" },
                new List<string> {"Wall Type", "WT", "The wall property type. This can be Specified or AutoSelectList" },
                new List<string> {"Modeling Type", "MT", "Choose between shell-thin, shell-thick, or membrane behavior" },
                new List<string> {"Material Property", "MP", "Name of material property to be assign to the section" },
                new List<string> {"Wall Thickness", "t", "Thickness of the wall" },
                new List<string> {"Area Modifiers", "AM", "Property/Stiffness modifiers for analysis" }
            };
            // Holds one tag per names entry, in order. Wall Type and Modeling Type at indices 4
            // and 5 are integers because SolveInstance casts them to enums.
            List<string> types = new List<string> { "bool", "generic", "int", "string", "int", "int", "string", "double", "List<double>" };
            // Dispatches on the type tag; an unmatched tag adds no parameter and would shift every
            // later index.
            for (int i = 0; i < names.Count; i++)
            {
                if ("bool" == types[i])
                {
                    pManager.AddBooleanParameter(names[i][0], names[i][1], names[i][2], GH_ParamAccess.item);
                    Herramientas.CapsulasDeAsistencia.ParamBoleanoPersistente(pManager, i, true);
                }
                else if ("generic" == types[i])
                {
                    pManager.AddGenericParameter(names[i][0], names[i][1], names[i][2], GH_ParamAccess.item);
                    Herramientas.CapsulasDeAsistencia.ParamObject(pManager, i);
                }
                else if ("int" == types[i])
                {
                    pManager.AddIntegerParameter(names[i][0], names[i][1], names[i][2], GH_ParamAccess.item);
                    Herramientas.CapsulasDeAsistencia.ParamConEntero(pManager, i, 10);
                }
                else if ("string" == types[i])
                {
                    pManager.AddTextParameter(names[i][0], names[i][1], names[i][2], GH_ParamAccess.item);
                    Herramientas.CapsulasDeAsistencia.ParamConTexto(pManager, i, "This is a Test");
                }
                else if ("double" == types[i])
                {
                    pManager.AddNumberParameter(names[i][0], names[i][1], names[i][2], GH_ParamAccess.item);
                    Herramientas.CapsulasDeAsistencia.ParamConNumero(pManager, i, 0.0);
                }
                else if ("List<double>" == types[i])
                {
                    // Registered with list access, so index 8 has to be read with GetDataList.
                    pManager.AddNumberParameter(names[i][0], names[i][1], names[i][2], GH_ParamAccess.list);
                    Herramientas.CapsulasDeAsistencia.ParamConNumero(pManager, i, 0.0);
                }
            }
        }
        /// <summary>
        /// Both outputs are written only when every API call in SolveInstance returns 0.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Section Name", "S", "Name of the new section created", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The static EULA flag is checked before any input is read or given a default.
            if (GH_SAFE.MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            // Both fields are reset here so the default-wiring helpers act on the current
            // document.
            Component = this;
            GrasshopperDocument = this.OnPingDocument();
            if (Component.Params.Input[0].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }
            if (Component.Params.Input[2].SourceCount == 0)
            {
                // Input 2 is read later as an integer and cast directly to eUnits, so the integer
                // that arrives is taken as the enum's underlying value.
                List<string> units = new List<string> { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                Herramientas.CapsulasDeAsistencia.ParamList(units, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }
            if (Component.Params.Input[3].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("wallSection1", ref Component, ref GrasshopperDocument, index: 3);
            }
            if (Component.Params.Input[4].SourceCount == 0)
            {
                // These choices are given as text, but indices 4 and 5 are read as integers and
                // cast straight to eWallPropType and eShellType.
                List<string> wallTypes = new List<string> { "Specified", "AutoSelectList" };
                Herramientas.CapsulasDeAsistencia.ParamList(wallTypes, 1, 0, ref Component, ref GrasshopperDocument, 4);
            }
            if (Component.Params.Input[5].SourceCount == 0)
            {
                List<string> shellTypes = new List<string> { "ShellThin", "ShellThick", "Membrane" };
                Herramientas.CapsulasDeAsistencia.ParamList(shellTypes, 1, 0, ref Component, ref GrasshopperDocument, 5);
            }
            if (Component.Params.Input[6].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("4000Psi", ref Component, ref GrasshopperDocument, index: 6);
            }
            if (Component.Params.Input[7].SourceCount == 0)
            {
                // The default thickness is given as text and read back at index 7 as a double.
                Herramientas.CapsulasDeAsistencia.ParamPanel("20", ref Component, ref GrasshopperDocument, index: 7);
            }
            // Without a model source, nothing is read or output; only a warning appears.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
            }
            else
            {
                bool execute = false;
                // A false return from any GetData ends the solve with empty outputs.
                if (!DA.GetData(0, ref execute))
                { return; }
                GH_ObjectWrapper model = null;
                if (!DA.GetData(1, ref model))
                { return; }
                int units = -1;
                if (!DA.GetData(2, ref units))
                { return; }
                string sectionName = "";
                if (!DA.GetData(3, ref sectionName))
                { return; }
                int wallPropType = -1;
                if (!DA.GetData(4, ref wallPropType))
                { return; }
                int shellType = -1;
                if (!DA.GetData(5, ref shellType))
                { return; }
                string matProp = "";
                if (!DA.GetData(6, ref matProp))
                { return; }
                double thickness = -1;
                if (!DA.GetData(7, ref thickness))
                { return; }
                List<double> modifiers = new List<double>
                {
                };
                // The list is filled in place because index 8 has list access.
                if (!DA.GetDataList(8, modifiers))
                { return; }
                // When Execute is false, the inputs are read but the model is left untouched and
                // nothing is output.
                if (execute)
                {
                    //SAP .NET
                    SAFEv1.cSapModel SapModel;
                    int ret = 0;
                    // An integer n becomes the eUnits member with underlying value n, with no
                    // range check here.
                    SAFEv1.eUnits PresentUnits = (SAFEv1.eUnits)units;
                    // Any object other than the API model makes this explicit cast throw
                    // InvalidCastException.
                    SapModel = (SAFEv1.cSapModel)model.Value;
                    ret = SapModel.SetPresentUnits(PresentUnits);

                    //Verification of material property
                    int NumberNames = 0;
                    string[] ArrayMaterials = new string[0];
                    ret = SapModel.PropMaterial.GetNameList(ref NumberNames, ref ArrayMaterials, default(SAFEv1.eMatType));
                    // The match is exact and case-sensitive: "4000psi" would not match "4000Psi"
                    // and gives -1.
                    int indice = Array.IndexOf(ArrayMaterials, matProp);
                    if (indice == -1)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, matProp + " is not defined in the model");
                    }
                    else
                    {
                        //Creation of property
                        SAFEv1.eWallPropType ptype = (SAFEv1.eWallPropType)wallPropType;
                        // Both integers become the enum members with the same underlying values;
                        // for example 2 becomes (eShellType)2. Out-of-range integers are not
                        // rejected here and are passed to SetWall.
                        SAFEv1.eShellType stype = (SAFEv1.eShellType)shellType;
                        ret = SapModel.PropArea.SetWall(sectionName, ptype, stype, matProp, thickness, -1, "", "");
                        // The thickness is in the units set above; a nonzero return from SetWall
                        // is reported and the modifiers step never runs.
                        if (ret != 0)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                        }
                        else
                        {
                            // The modifier list is copied to an array because SetModifiers takes
                            // it by ref; it is written only when the input is wired, so the
                            // default single 0 never reaches the model.
                            double[] aModifiers = modifiers.ToArray();
                            // With input 8 unwired, ret is forced to 0, so the section is still
                            // output without modifiers.
                            ret = Component.Params.Input[8].SourceCount == 0 ? 0 : SapModel.PropArea.SetModifiers(sectionName, ref aModifiers);
                            if (ret != 0)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                            }
                            else
                            {
                                // Outputs are set only after units, material check, SetWall and
                                // modifiers have all succeeded; the model object is passed on
                                // unchanged for the next component.
                                DA.SetData(0, sectionName);
                                DA.SetData(1, SapModel);
                            }
                        }
                    }
                }
            }
        }
    }
}
