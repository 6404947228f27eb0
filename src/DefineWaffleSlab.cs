/*
 * Two Grasshopper components each create an area section in a connected CSI SAFE model: one
 * defines a waffle slab, the other a solid-slab deck. Each builds its inputs from two parallel
 * lists, one of labels and one of kinds. In SolveInstance each first checks the EULA and license
 * flags, then hands default values for unwired inputs to Herramientas.CapsulasDeAsistencia, then
 * reads every input. Only when a model is wired and Execute is true does it call the SAFE API in a
 * fixed order: set units, check the material, create the section, set the section's own
 * dimensions, and write modifiers if that input is wired. It stops with an error at the first
 * non-zero return and otherwise outputs the section name and the same model object.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel.Parameters;
using System.Runtime.InteropServices;


namespace GH_SAFE
{
    /// <summary>
    /// A component that creates a waffle slab section by calling PropArea.SetSlab and then
    /// PropArea.SetSlabWaffle on the model object wired into input 1.
    /// </summary>
    public class DefineSlabWaffle : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the DefineSlabWaffle class.
        /// </summary>
        public DefineSlabWaffle()
          : base("Define Waffle Slab", "DWS",
              "Define a waffle slab",
              "CondorShell", "    Define")
        {
            

        }
        /// <summary>
        /// Set on every solve from OnPingDocument and passed by ref, together with Component, to
        /// the helper calls for unwired inputs.
        /// </summary>
        private GH_Document GrasshopperDocument;
        /// <summary>
        /// Holds this component as a variable, because C# cannot pass this by ref and the helper
        /// methods take the component by ref.
        /// </summary>
        private IGH_Component Component;
        /// <summary>
        /// Grasshopper matches saved definitions to this component through this Guid, so it must
        /// stay the same once files have been saved with it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("af873abc-e53b-4bb1-bef2-4dbcc10a6c15");
        protected override System.Drawing.Bitmap Icon => GH_SAFE.Properties.Resources.Define_Waffle_Slab_2;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Each entry holds name, nickname and description in that order. Entry i is paired
            // with D[i] and becomes input i, so SolveInstance's indices 0 to 12 depend on this
            // order.
            List<List<string>> I = new List<List<string>>{
new List<string>{ "Execute","E","Execute the operation"},
new List<string>{ "CSI Model", "CSI","CSI Safe model attached to Grasshopper" },
new List<string>{ "Units", "U","Units to define the section property" },
new List<string>{ "Section Name", "S","Name of section" },
new List<string>{ "Modeling Type", "MT","Choose between shell-thin, shell-thick, or membrane behavior" },
new List<string>{ "Material Property", "MP","Name of material property to be assign to the section" },
new List<string>{ "Overall Depth", "h","Overall depth of waffle slab" },
new List<string>{ "Slab Thickness", "hf","Slab thickness" },
new List<string>{ "Stem Width Top", "bf","Stem width at top" },
new List<string>{ "Stem Width Bottom", "bw","Stem width at bottom" },
new List<string>{ "Rib Spacing Dir-1", "RS-D1","Spacing of ribs that are parallel to slab 1-Axis" },
new List<string>{ "Rib Spacing Dir-2", "RS-D2","Spacing of ribs that are parallel to slab 2-Axis" },
new List<string>{ "Area Modifiers", "AM","Property/Stiffness modifiers for analysis" }
};

            // Gives the parameter kind for each entry of I, and must have the same count and
            // order. For example, index 12 is "List<double>", so Area Modifiers becomes a number
            // input with list access.
            List<string> D = new List<string> { "bool",
 "generic",
 "int",
 "string",
 "int",
 "string",
 "double",
 "double",
 "double",
 "double",
 "double",
 "double",
 "List<double>"};
            // If a kind string matched none of the branches, no parameter would be added for it,
            // and pManager[i] would then point at the wrong input for every later i.
            for (int i = 0; i < I.Count; i++)
            {
                if ("bool" == D[i])
                {
                    // Every branch also adds one persistent value, so each input still yields data
                    // when nothing is wired and DA.GetData does not fail on it.
                    pManager.AddBooleanParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.item);
                    Param_Boolean p = pManager[i] as Param_Boolean;
                    p.PersistentData.Append(new GH_Boolean(true));
                }
                else if ("generic" == D[i])
                {
                    pManager.AddGenericParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.item);
                    Param_GenericObject p = pManager[i] as Param_GenericObject;
                    // The default here is an empty wrapper, but SolveInstance reads input 1 only
                    // after checking that a source is wired, so this empty value never reaches the
                    // cast to cSapModel.
                    p.PersistentData.Append(new GH_ObjectWrapper());
                }
                else if ("int" == D[i])
                {
                    pManager.AddIntegerParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.item);
                    Param_Integer p = pManager[i] as Param_Integer;
                    p.PersistentData.Append(new GH_Integer(10));
                }
                else if ("string" == D[i])
                {
                    pManager.AddTextParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.item);
                    Param_String p = pManager[i] as Param_String;
                    p.PersistentData.Append(new GH_String("This is a Test"));
                }
                else if ("double" == D[i])
                {
                    pManager.AddNumberParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.item);
                    Param_Number p = pManager[i] as Param_Number;
                    p.PersistentData.Append(new GH_Number(0));
                }
                else if ("List<double>" == D[i])
                {
                    // Uses list access, unlike the other number inputs, so that SolveInstance can
                    // read the whole list with GetDataList. The single persistent zero is the list
                    // it gets when the input is unwired.
                    pManager.AddNumberParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.list);
                    Param_Number p = pManager[i] as Param_Number;
                    p.PersistentData.Append(new GH_Number(0));
                }
            }
        }




        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The section name is passed through unchanged. The model output carries the same
            // object that was read from input 1, so later components can keep working on it.
            pManager.AddTextParameter("Section Name", "S", "Name of the new section created", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI M_", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Both license checks run before anything else, so a failed check adds no helper
            // objects and makes no model calls.
            if (GH_SAFE.MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }

            if (GH_SAFE.MyCategoryIcon.typeLicense == "free")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }
            // Must run before the helper calls below, because they receive Component and
            // GrasshopperDocument by ref.
            Component = this;
            GrasshopperDocument = OnPingDocument();

            // Each SourceCount check calls a helper for an input that has no wire, passing a
            // default value and the input index. Input 1 is not given a default, because a model
            // must come from a wire.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[2].SourceCount == 0)
            {

                // The position of each name in this list stands for a unit choice. SolveInstance
                // casts the integer it reads from input 2 straight to SAFEv1.eUnits, so the order
                // must match that enum's numbering.
                var nombres_units = new List<string>()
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
"kN_cm_C",
"kgf_cm_C",
"N_cm_C",
"Ton_cm_C"
                };
                Herramientas.CapsulasDeAsistencia.ParamList(nombres_units, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }

            if (Component.Params.Input[3].SourceCount == 0)
            {
                // Default values are passed as strings even for numeric inputs such as depths.
                // They become numbers only when input 6 to 11 reads them as doubles.
                Herramientas.CapsulasDeAsistencia.ParamPanel("WaffleSlab1", ref Component, ref GrasshopperDocument, 3);
            }

            if (Component.Params.Input[4].SourceCount == 0)
            {

                var nombres_shellType = new List<string>()
                {
"ShellThin",
"ShellThick",
"Membrane",
"Layered"
                };
                // The integer from input 4 is cast to SAFEv1.eShellType later, so this list must
                // follow that enum's order as well.
                Herramientas.CapsulasDeAsistencia.ParamList(nombres_shellType, 1, 0, ref Component, ref GrasshopperDocument, 4);
            }
            if (Component.Params.Input[5].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("4000Psi", ref Component, ref GrasshopperDocument, 5);
            }
            if (Component.Params.Input[6].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("11.1", ref Component, ref GrasshopperDocument, 6);
            }
            if (Component.Params.Input[7].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("22.2", ref Component, ref GrasshopperDocument, 7);
            }
            if (Component.Params.Input[8].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("33.3", ref Component, ref GrasshopperDocument, 8);
            }
            if (Component.Params.Input[9].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("44.4", ref Component, ref GrasshopperDocument, 9);
            }
            if (Component.Params.Input[10].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("55.5", ref Component, ref GrasshopperDocument, 10);
            }
            if (Component.Params.Input[11].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("66.6", ref Component, ref GrasshopperDocument, 11);
            }

            // Without a wired model nothing below runs, so the component only shows a warning and
            // both outputs stay empty.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");

            }
            else
            {
            bool Ejecutar = false;
            // Each read returns early if it fails, so one missing value stops the solve before any
            // model call is made.
            if (!DA.GetData(0, ref Ejecutar)) { return; }
            GH_ObjectWrapper modelWrapper = null;
            if (!DA.GetData(1, ref modelWrapper)) { return; }
            int unidades = -1;
            if (!DA.GetData(2, ref unidades)) { return; }
            string nombreSeccion = "";
            if (!DA.GetData(3, ref nombreSeccion)) { return; }
            int materialModelling_int = -1;
            if (!DA.GetData(4, ref materialModelling_int)) { return; }
            string material = "";
            if (!DA.GetData(5, ref material)) { return; }
            double overallDepth = -1.0;
            if (!DA.GetData(6, ref overallDepth)) { return; }
            double slabThickness = -1.0;
            if (!DA.GetData(7, ref slabThickness)) { return; }
            double stemWidthTop = -1.0;
            if (!DA.GetData(8, ref stemWidthTop)) { return; }
            double stemWidthBottom = -1.0;
            if (!DA.GetData(9, ref stemWidthBottom)) { return; }
            double ribSpacingDir1 = -1.0;
            if (!DA.GetData(10, ref ribSpacingDir1)) { return; }
            double ribSpacingDir2 = -1.0;
            if (!DA.GetData(11, ref ribSpacingDir2)) { return; }
            List<double> modifiers = new List<double>();
            // Reads every value from the modifiers input. When the input is unwired this list
            // holds only the persistent zero.
            if (!DA.GetDataList(12, modifiers)) { return; }

            SAFEv1.cSapModel csiSapModel;

            // When Execute is false, all inputs are still read but no model call is made and no
            // outputs are set.
            if (Ejecutar == true)
            { Int32 returnInt = 0;
                // A plain integer-to-enum cast with no range check, so an index outside the enum
                // passes through as an undefined value.
                SAFEv1.eUnits units = (SAFEv1.eUnits)unidades;
                SAFEv1.eShellType materialModelling = (SAFEv1.eShellType)materialModelling_int;

               
                   // The wrapped object must be a SAFEv1.cSapModel, otherwise this explicit cast
                   // throws.
                   csiSapModel = (SAFEv1.cSapModel)modelWrapper.Value;

                // Units are set before any values are written, so the depths and widths below are
                // taken in the chosen units. This call's return value is not checked.
                returnInt = csiSapModel.SetPresentUnits(units);

                int materialCount = 0;
                string[] materialNames = { };
                // Gets every material name in the model into materialNames, passing the default
                // eMatType value as the filter.
                returnInt = csiSapModel.PropMaterial.GetNameList(ref materialCount, ref materialNames, default(SAFEv1.eMatType));
                // Array.IndexOf needs an exact, case-sensitive match. With names {"4000Psi",
                // "A992Fy50"}, "4000Psi" gives 0 and the solve continues, while "4000psi" gives -1
                // and an error.
                int materialIndex = Array.IndexOf(materialNames, material);
                if (materialIndex == -1)
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, material + " is not defined in the model");
                    return;
                }


                // Creates or sets the named section as a Waffle slab with the chosen shell type
                // and material. The last three arguments are fixed, and slabThickness is passed
                // here as well as to SetSlabWaffle.
                returnInt = csiSapModel.PropArea.SetSlab(nombreSeccion, SAFEv1.eSlabType.Waffle, materialModelling, material, slabThickness, -1, "", "");
                // Any non-zero return counts as failure, and the method returns before the waffle
                // dimensions are set.
                if (returnInt != 0) {  Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; };

                // Sets the waffle dimensions on the section named in SetSlab. It runs only after
                // that call returned 0 for the same name.
                returnInt = csiSapModel.PropArea.SetSlabWaffle(nombreSeccion, overallDepth, slabThickness,
                    stemWidthTop, stemWidthBottom, ribSpacingDir1, ribSpacingDir2
                    );
                if (returnInt != 0) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; 
                };

                // SetModifiers takes the array by ref, so the list is copied into an array first.
                // It is written only when the input is wired, so the default single zero never
                // reaches SAFE.
                double[] modifiers_a = modifiers.ToArray();
                returnInt = Component.Params.Input[12].SourceCount == 0 ? 0 : csiSapModel.PropArea.SetModifiers(nombreSeccion, ref modifiers_a);
                // Every error check comes before the SetData calls, so a failure at any step
                // leaves both outputs empty for this solve.
                if (returnInt != 0) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }



                DA.SetData(0, nombreSeccion);
                DA.SetData(1, csiSapModel);
            }
        }

    }

    }
    /// <summary>
    /// A component that creates a solid-slab deck section through PropArea.SetDeck and then
    /// PropArea.SetDeckSolidSlab. Its inputs and its flow of control follow the waffle component,
    /// without a shell-type input.
    /// </summary>
    public class DefineSolidDeckSlabSection : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the DefineSolidDeckSlabSection class.
        /// </summary>
        public DefineSolidDeckSlabSection()
          : base("Define Solid Slab Deck", "DSSD",
              "Define a solid-slab deck",
              "CondorShell", "    Define")
        {
        }
        /// <summary>
        /// Set on each solve and passed by ref to the helper calls, as in the waffle component.
        /// </summary>
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;
        public override Guid ComponentGuid => new Guid("acb5ca79-8255-4878-95c4-876960000372");
        protected override System.Drawing.Bitmap Icon => GH_SAFE.Properties.Resources.Define_solid_slab_deck;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The kinds list below must match these entries one for one. Here index 4 is the
            // material and index 9 is the modifier list, so SolveInstance reads those indices.
            List<List<string>> I = new List<List<string>>{
new List<string>{ "Execute","SSS","Execute the operation"},
new List<string>{ "CSI Model", "CSI","CSI Safe model attached to Grasshopper" },
new List<string>{ "Units", "U","Units to define the section property" },
new List<string>{ "Section Name", "S","Name of section" },
new List<string>{ "Material Property", "MP","Name of material property to be assign to the section" },
new List<string>{ "Slab Depth", "tc","Depth of constant concrete on top of rib" },
new List<string>{ "Shear Stud Diameter", "SSD","Diameter of shear stud" },
new List<string>{ "Shear Stud Height", "SSH","Height of shear stud" },
new List<string>{ "Shear Stud Fu", "SS-Fu","Shear stud tensile strength" },
new List<string>{ "Area Modifiers", "AM","Property/Stiffness modifiers for analysis" }
};

            // Two "string" entries in a row, for section name and material. There is no "int"
            // entry for a shell type, because the deck call below uses a fixed shell type.
            List<string> D = new List<string> { "bool",
 "generic",
 "int",
 "string",
 "string",
 "double",
 "double",
 "double",
 "double",
 "List<double>"};
            // Builds each input from I[i] and D[i], and gives each input one persistent default so
            // GetData succeeds when it is unwired.
            for (int i = 0; i < I.Count; i++)
            {
                if ("bool" == D[i])
                {
                    pManager.AddBooleanParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.item);
                    Param_Boolean p = pManager[i] as Param_Boolean;
                    p.PersistentData.Append(new GH_Boolean(true));
                }
                else if ("generic" == D[i])
                {
                    pManager.AddGenericParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.item);
                    Param_GenericObject p = pManager[i] as Param_GenericObject;
                    p.PersistentData.Append(new GH_ObjectWrapper());
                }
                else if ("int" == D[i])
                {
                    pManager.AddIntegerParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.item);
                    Param_Integer p = pManager[i] as Param_Integer;
                    p.PersistentData.Append(new GH_Integer(10));
                }
                else if ("string" == D[i])
                {
                    pManager.AddTextParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.item);
                    Param_String p = pManager[i] as Param_String;
                    p.PersistentData.Append(new GH_String("This is a Test"));
                }
                else if ("double" == D[i])
                {
                    pManager.AddNumberParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.item);
                    Param_Number p = pManager[i] as Param_Number;
                    p.PersistentData.Append(new GH_Number(0));
                }
                else if ("List<double>" == D[i])
                {
                    pManager.AddNumberParameter(I[i][0], I[i][1], I[i][2], GH_ParamAccess.list);
                    Param_Number p = pManager[i] as Param_Number;
                    p.PersistentData.Append(new GH_Number(0));
                }
            }
        }

        


        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Section Name", "S", "Name of the new section created", GH_ParamAccess.item);
            // The outputs keep the same order as in the waffle component: section name at 0 and
            // model at 1.
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Same EULA and license checks as the waffle component, and both return before any
            // helper or model call.
            if (GH_SAFE.MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }

            if (GH_SAFE.MyCategoryIcon.typeLicense == "free")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }
            // Kept as a variable so that it can be passed by ref.
            Component = this;
            GrasshopperDocument = OnPingDocument();

            if (Component.Params.Input[0].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[2].SourceCount == 0)
            {

                var nombres_units = new List<string>()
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
"kN_cm_C",
"kgf_cm_C",
"N_cm_C",
"Ton_cm_C"
                };
                Herramientas.CapsulasDeAsistencia.ParamList(nombres_units, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }

            // The default name here differs from the waffle component's, so unwired inputs on both
            // components do not name the same section.
            if (Component.Params.Input[3].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("deckSolid1", ref Component, ref GrasshopperDocument, 3);
            }


            if (Component.Params.Input[4].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("4000Psi", ref Component, ref GrasshopperDocument, 4);
            }
            if (Component.Params.Input[5].SourceCount == 0)
            {
                // Defaults for slab depth, stud diameter, stud height and stud Fu, handed over as
                // strings and read as doubles from inputs 5 to 8.
                Herramientas.CapsulasDeAsistencia.ParamPanel("3.5", ref Component, ref GrasshopperDocument, 5);
            }
            if (Component.Params.Input[6].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("0.75", ref Component, ref GrasshopperDocument, 6);
            }
            if (Component.Params.Input[7].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("6", ref Component, ref GrasshopperDocument, 7);
            }
            if (Component.Params.Input[8].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("65000", ref Component, ref GrasshopperDocument, 8);
            }

            // As in the waffle component, an unwired model only raises a warning and skips every
            // read and API call.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");

            }
            else
            {
                bool Ejecutar = false;
            if (!DA.GetData(0, ref Ejecutar)) { return; }
            GH_ObjectWrapper modelWrapper = null;
            if (!DA.GetData(1, ref modelWrapper)) { return; }
            int unidades = -1;
            if (!DA.GetData(2, ref unidades)) { return; }
            string nombreSeccion = "";
            if (!DA.GetData(3, ref nombreSeccion)) { return; }
            string material = "";
            if (!DA.GetData(4, ref material)) { return; }
            double slabDepth = -1.0;
            if (!DA.GetData(5, ref slabDepth)) { return; }
            double studDiameter = -1.0;
            if (!DA.GetData(6, ref studDiameter)) { return; }
            double studHeight = -1.0;
            if (!DA.GetData(7, ref studHeight)) { return; }
            double studFu = -1.0;
            if (!DA.GetData(8, ref studFu)) { return; }
            List<double> modifiers = new List<double>();
            // An unwired modifiers input still gives a one-element list, from the persistent zero.
            if (!DA.GetDataList(9, modifiers)) { return; }

                SAFEv1.cSapModel csiSapModel;

            // Only a true Execute reaches the SAFE calls. Otherwise the values read above are
            // thrown away.
            if (Ejecutar == true)
            { Int32 returnInt = 0;
                // Cast the same way as in the waffle component, so the order of the units list
                // decides which enum value is used.
                SAFEv1.eUnits units = (SAFEv1.eUnits)unidades;
                
                // The wrapped value must be a cSapModel, otherwise this cast throws.
                csiSapModel = (SAFEv1.cSapModel)modelWrapper.Value;

                returnInt = csiSapModel.SetPresentUnits(units);

                int materialCount = 0;
                string[] materialNames = { };
                returnInt = csiSapModel.PropMaterial.GetNameList(ref materialCount, ref materialNames, default(SAFEv1.eMatType));
                // -1 means there is no exact, case-sensitive match in the model's material names,
                // and the solve stops with that material named in the error.
                int materialIndex = Array.IndexOf(materialNames, material);
                if (materialIndex == -1)
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, material + " is not defined in the model");
                    return;
                }


                // The deck type, Membrane shell type and thickness 1.0 are fixed here. The slab
                // depth from input 5 is applied by the next call instead of this one.
                returnInt = csiSapModel.PropArea.SetDeck(nombreSeccion, SAFEv1.eDeckType.SolidSlab, SAFEv1.eShellType.Membrane, material,1.0, -1, "", "");
                if (returnInt != 0) {  Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; };

                // Sets depth and stud values on the deck made by SetDeck. It runs only if that
                // call returned 0 for the same name.
                returnInt = csiSapModel.PropArea.SetDeckSolidSlab(nombreSeccion, slabDepth, studDiameter,
                    studHeight, studFu
                    );
                if (returnInt != 0) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; 
                };

                // The list is copied to an array because SetModifiers takes it by ref. It is
                // written only when the input is wired, so the default single zero never reaches
                // SAFE.
                double[] modifiers_a = modifiers.ToArray();
                // A wired list of, say, six values is passed as a six-element array. When unwired,
                // returnInt is forced to 0 and no call is made.
                returnInt = Component.Params.Input[9].SourceCount == 0 ? 0 : csiSapModel.PropArea.SetModifiers(nombreSeccion, ref modifiers_a);
                if (returnInt != 0) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }



                // Reached only when every checked call returned 0. Both outputs are then set
                // together.
                DA.SetData(0, nombreSeccion);
                DA.SetData(1, csiSapModel);
            }
        }
        }

    }
}
