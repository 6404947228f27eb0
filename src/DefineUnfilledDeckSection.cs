/*
 * Creates an unfilled deck area property in a structural model passed in through a Grasshopper
 * input, then returns the section name and the same model object. RegisterInputParams declares
 * twelve inputs from two parallel lists, and SolveInstance reads them back by the same positions,
 * so the list order, the Params.Input[i] checks and the GetData indices must change together. Each
 * solve first checks the static EULA and license flags, then gives defaults to inputs 0 and 2
 * through 10 when nothing is wired to them. The model API is called only when the model input is
 * wired and Execute is true, in a fixed chain: set units, look up the material, create the deck,
 * set its rib geometry, then set modifiers, stopping at the first nonzero return.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;


namespace GH_SAFE
{
    public class DefineUnfilledDeckSection : GH_Component
    {
        /// <summary>
        /// Refreshed from OnPingDocument at the start of each SolveInstance and passed by ref to
        /// the helper calls for unconnected inputs.
        /// </summary>
        private GH_Document GrasshopperDocument;
        /// <summary>
        /// Holds this component in a variable so it can be passed by ref, since C# does not allow
        /// passing `this` by ref inside a class.
        /// </summary>
        private IGH_Component Component;


        /// <summary>
        /// The base arguments are the display name, nickname, description, tab and subcategory
        /// under which Grasshopper lists the component.
        /// </summary>
        public DefineUnfilledDeckSection()
          : base("Define Unfilled Deck", "DUD",
              "Define an unfilled deck",
              "CondorShell", "    Define")
        {
        }
        /// <summary>
        /// Grasshopper matches saved component instances to their type by this GUID, so changing it
        /// detaches instances in existing definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("656e3d7c-eb89-4844-97a7-a79a1802b67d");
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Define_unfilled_deck_2;
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each entry holds the name, nickname and description of one input; position i here is
            // the index SolveInstance later reads with GetData(i) and checks through
            // Params.Input[i].
            List<List<string>> names = new List<List<string>>
            {
                new List<string> {"Execute","SSS","Execute the operation" },
                new List<string> {"CSI Model", "CSI", "CSI Safe model attached to Grasshopper" },
                new List<string> {"Units", "U", "Units to define the section property" },
                new List<string> {"Section Name", "S", "Name of section" },
                new List<string> {"Material Property", "MP", "Name of material property to be assign to the section" },
                new List<string> {"Rib Depth", "hr", "Depth of rib" },
                new List<string> {"Rib Width Top", "wrt", "Rib width at the top" },
                new List<string> {"Rib Width Bottom", "wrb", "Rib width at the bottom" },
                new List<string> {"Rib Spacing", "sr", "Spacing between ribs" },
                new List<string> {"Shear Thickness", "DST", "Deck shear thickness" },
                new List<string> {"Unit Weight", "UW", "Deck unit weight" },
                new List<string> {"Area Modifiers", "AM", "Property/Stiffness modifiers for analysis" }
            };
            // Holds one type tag per entry of names, in the same order; if this list were shorter,
            // types[i] would throw inside the loop. Index 2 (Units) is an integer and index 11 is
            // the only list input.
            List<string> types = new List<string> { "bool", "generic", "int", "string", "string", "double", "double", "double", "double", "double", "double", "List<double>" };
            // Dispatches on the type tag; a tag that matches no branch adds no parameter, which
            // would shift every later input index.
            for (int i = 0; i < names.Count; i++)
            {
                if ("bool" == types[i])
                {
                    pManager.AddBooleanParameter(names[i][0], names[i][1], names[i][2], GH_ParamAccess.item);
                    // The helper receives the index i that was just added, so it must run after
                    // the Add call for that index.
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
                    // Same number parameter as the double branch but with list access, so
                    // SolveInstance has to read it with GetDataList instead of GetData.
                    pManager.AddNumberParameter(names[i][0], names[i][1], names[i][2], GH_ParamAccess.list);
                    Herramientas.CapsulasDeAsistencia.ParamConNumero(pManager, i, 0.0);
                }
            }
        }
        /// <summary>
        /// Output 0 carries the section name and output 1 the model object; both are written only
        /// after every API call in SolveInstance returns 0.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Section Name", "S", "Name of the new section created", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The EULA and license flags are static strings; either check ends the solve before
            // any input is read or given a default.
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
            // Both fields are reset on every solve, so the helper calls below work with the
            // current document and component.
            Component = this;
            GrasshopperDocument = this.OnPingDocument();
            // Each SourceCount check passes a default only for an input with nothing wired to it;
            // this runs even when the model input is empty, so defaults are supplied before a
            // model is connected.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }
            if (Component.Params.Input[2].SourceCount == 0)
            {
                // Input 2 is later read as an integer and cast straight to eUnits, so whatever
                // integer arrives there is taken as that enum's underlying value.
                List<string> units = new List<string> { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                Herramientas.CapsulasDeAsistencia.ParamList(units, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }
            if (Component.Params.Input[3].SourceCount == 0)
            {
                // Inputs 3 to 10 get text defaults, the numeric dimensions included; inputs 1 and
                // 11 get none here.
                Herramientas.CapsulasDeAsistencia.ParamPanel("unfilledDeck1", ref Component, ref GrasshopperDocument, index: 3);
            }
            if (Component.Params.Input[4].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("A992Fy50", ref Component, ref GrasshopperDocument, index: 4);
            }
            if (Component.Params.Input[5].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1.1", ref Component, ref GrasshopperDocument, index: 5);
            }
            if (Component.Params.Input[6].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("2.3", ref Component, ref GrasshopperDocument, index: 6);
            }
            if (Component.Params.Input[7].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("2.4", ref Component, ref GrasshopperDocument, index: 7);
            }
            if (Component.Params.Input[8].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("7", ref Component, ref GrasshopperDocument, index: 8);
            }
            if (Component.Params.Input[9].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("5", ref Component, ref GrasshopperDocument, index: 9);
            }
            if (Component.Params.Input[10].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("3.1", ref Component, ref GrasshopperDocument, index: 10);
            }
            // Without a model source, no input is read and the outputs stay empty; only a warning
            // is shown.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
            }
            else
            {
                bool execute = false;
                // Each GetData returns false when its input yields no usable value, and the solve
                // then stops with empty outputs.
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
                string matProp = "";
                if (!DA.GetData(4, ref matProp))
                { return; }
                double depth = -1;
                if (!DA.GetData(5, ref depth))
                { return; }
                double widthTop = -1;
                if (!DA.GetData(6, ref widthTop))
                { return; }
                double widthBottom = -1;
                if (!DA.GetData(7, ref widthBottom))
                { return; }
                double spacing = -1;
                if (!DA.GetData(8, ref spacing))
                { return; }
                double shearthickness = -1;
                if (!DA.GetData(9, ref shearthickness))
                { return; }
                double unitweight = -1;
                if (!DA.GetData(10, ref unitweight))
                { return; }
                List<double> modifiers = new List<double>
                {
                };
                // Read with GetDataList because input 11 was registered with list access; the list
                // is filled in place.
                if (!DA.GetDataList(11, modifiers))
                { return; }
                // When Execute is false, all inputs are still read, but the model is not touched
                // and nothing is output.
                if (execute)
                {
                    //SAP .NET
                    SAFEv1.cSapModel SapModel;
                    int ret = 0;
                    // The cast is direct: an integer n from input 2 becomes the eUnits member with
                    // underlying value n, and no range check is done here.
                    SAFEv1.eUnits PresentUnits = (SAFEv1.eUnits)units;
                    // model.Value must be the API model object; any other object makes this
                    // explicit cast throw InvalidCastException.
                    SapModel = (SAFEv1.cSapModel)model.Value;
                    // Units are set before any property call, so the rib dimensions and unit
                    // weight below are taken in these units.
                    ret = SapModel.SetPresentUnits(PresentUnits);

                    //Verification of material property
                    int NumberNames = 0;
                    string[] ArrayMaterials = new string[0];
                    // Fills ArrayMaterials with material names and NumberNames with their count,
                    // passing default(eMatType) as the type argument.
                    ret = SapModel.PropMaterial.GetNameList(ref NumberNames, ref ArrayMaterials, default(SAFEv1.eMatType));
                    // Array.IndexOf uses string equality, so the match is exact and
                    // case-sensitive: "a992fy50" would not match "A992Fy50" and gives -1.
                    int indice = Array.IndexOf(ArrayMaterials, matProp);
                    if (indice == -1)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, matProp + " is not defined in the model");
                    }
                    else
                    {
                        //Creation of property
                        ret = SapModel.PropArea.SetDeck(sectionName, SAFEv1.eDeckType.Unfilled, SAFEv1.eShellType.Membrane, matProp, 1, -1, "", "");
                        // Any nonzero return from SetDeck is treated as failure, and the chain
                        // stops before the rib geometry is applied to the section.
                        if (ret != 0)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                        }
                        else
                        {
                            // SetDeckUnfilled targets the section name just passed to SetDeck, so
                            // it has to follow that call; its six dimensions come straight from
                            // inputs 5 to 10.
                            ret = SapModel.PropArea.SetDeckUnfilled(sectionName, depth, widthTop, widthBottom, spacing, shearthickness, unitweight);
                            if (ret != 0)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                            }
                            else
                            {
                                // SetModifiers takes its array by ref, so the list is copied into
                                // a local array first. It is written only when the input is wired,
                                // so the default single 0 never reaches the model.
                                double[] aModifiers = modifiers.ToArray();
                                // With input 11 unwired, ret is forced to 0, so the section is
                                // still output without any modifiers being set.
                                ret = Component.Params.Input[11].SourceCount == 0 ? 0 : SapModel.PropArea.SetModifiers(sectionName, ref aModifiers);
                                if (ret != 0)
                                {
                                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                                }
                                else
                                {
                                    // This is the only place outputs are set, after units,
                                    // material, deck, rib geometry and modifiers have all
                                    // succeeded; passing SapModel out lets the same model flow on
                                    // to the next component.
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
}
