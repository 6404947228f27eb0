/*
 * Assigns point loads to frame objects of a SAFE model from Grasshopper through the SAFEv1 API.
 * Inputs are registered by walking a list of name, nickname and description triples alongside a
 * matching list of type tags. When solved, the component stops early on the EULA or free-license
 * flags. It then stores itself and its document in the two fields, which the CapsulasDeAsistencia
 * helpers receive by ref to attach default widgets to unwired inputs. If a model is wired, it
 * reads all thirteen inputs and, when Execute is true, sets units, checks the load pattern, calls
 * SetLoadPoint per frame name, refreshes the view and passes the model on.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Herramientas;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GH_SAFE
{
    /// <summary>
    /// The input indices registered here (0 to 12) are the same literal indices that SolveInstance
    /// uses for Params.Input and DA.GetData, so inserting or reordering an input means renumbering
    /// every one of those calls.
    /// </summary>
    public class AssignFrameLoadPoint : GH_Component
    {
        /// <summary>
        /// This a pointer to the actual document being solved. By 'document', we mean the current tab in the Grasshopper canvas. You can use the reference to the 'current' document to do things such as check whether grips are turned ON.
        /// </summary>
        private GH_Document GrasshopperDocument;

        /// <summary>
        /// 'Pointer' to the actual Grasshopper Component, to access it from outside the SolveInstance() method.
        /// </summary>
        private IGH_Component Component;

        /// <summary>
        /// Initializes a new instance of the AssignFrameLoadPoint class.
        /// </summary>
        public AssignFrameLoadPoint()
          : base("Frame Load Point", "FLP",
              "Assigns point loads to frame objects.",
              "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // A new Guid is built on each read, but from a fixed literal, so the value never
            // varies; Grasshopper uses it to recognise this component in saved definitions.
            get { return new Guid("465da7bc-d4cf-4ff3-bdd1-904a6b825788"); }
        }

        /// <summary>
        /// The Exposure property controls where in the panel a component icon 
        /// will appear. There are seven possible locations (primary to septenary), 
        /// each of which can be combined with the GH_Exposure.obscure flag, which 
        /// ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;

        /// <summary>
        /// Icon assigned to your component
        /// </summary>
        protected override Bitmap Icon => Properties.Resources.Frame_load_point;
        /// <summary>
        /// Here you register all the input parameters for this component. 
        /// Use methods on the pManager object to add inputs on the canvas.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Position in this list is the input index, and the three strings of each entry feed
            // the name, nickname and description arguments below.
            List<List<string>> tooltips = new List<List<string>>
            {
                new List<string>{ "Execute", "E", "Execute the operation" },
                new List<string>{ "CSI Model", "CSI", "CSI Safe model attached to Grasshopper" },
                new List<string> { "Units", "U", "Units used to define the point force on frame" },
                new List<string> { "Object Name", "ON", "Name of frame objects in SAFE that the point force on frame will be assigned" },
                new List<string> { "Load Pattern", "LP", "The name of the load pattern for the point force on frame" },
                new List<string>{ "Load Type", "LT", "Indicates the type of point load on the frame, this can be forces or moments" },
                new List<string>{ "Direction", "Dir", "This input parameter indicates the direction of the load. It can be Local 1 Axis, Local 2 Axis, Local 3 Axis, X Direction, Y Direction, Z Direction" },
                new List<string>{ "Distance", "Dist", "Distance from the beginning of the frame element where the point load is assigned" },
                new List<string>{ "Load", "L", "Value of the point load assigned to the frame element" },
                new List<string>{ "Coordinate System", "CS", "This input parameter is Local or the name of a defined coordinate system. It is the coordinate system in which the loads are specified." },
                new List<string>{ "Relative Distance from End i", "RD", "If this input parameter is True, the specified input parameter Distance is a relative distance, otherwise it is an actual Distance" },
                new List<string>{ "Replace", "R", "(Optional) If this item is True, all previous point force on frames, if any, assigned to the specified frame object(s) in the specified load pattern are deleted before making the new assignment" },
                new List<string>{ "Item Type", "IT", "If this item is Object, the assignment is made to the frame object specified by the Object Name input parameter. If this item is SelectedObjects, assignment is made to all selected frame objects, and the Object Name input parameter is ignored" },


            };
            // This list must have one tag per tooltip entry (13 each), in the same order; a
            // shorter list would throw when the loop indexes types[i].
            List<string> types = new List<string>() { "bool", "generic", "int", "List<string>", "string", "int", "int", "double", "double", "string", "bool", "bool", "int" };

            // Parameters are added in loop order, so pManager[i] is always the one just added; at
            // most one branch matches a tag, and each sets the persistent data Grasshopper falls
            // back on while nothing is wired.
            for (int i = 0; i < tooltips.Count; i++)
            {
                if ("bool" == types[i])
                {
                    // Boolean inputs (Execute, Relative Distance, Replace) default to true when
                    // unwired.
                    pManager.AddBooleanParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.item);
                    Param_Boolean clases = (Param_Boolean)pManager[i];
                    clases.PersistentData.Append(new GH_Boolean(true));
                }

                if ("generic" == types[i])
                {
                    // The model input defaults to an empty wrapper; the real model only arrives
                    // through a wire, which SolveInstance checks separately.
                    pManager.AddGenericParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.item);
                    Param_GenericObject clases = (Param_GenericObject)pManager[i];
                    clases.PersistentData.Append(new GH_ObjectWrapper());
                }

                if ("int" == types[i])
                {
                    // Every integer input (Units, Load Type, Direction, Item Type) gets the same
                    // default of 10.
                    pManager.AddIntegerParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.item);
                    Param_Integer clases = (Param_Integer)pManager[i];
                    clases.PersistentData.Append(new GH_Integer(10));
                }

                if ("string" == types[i])
                {
                    // Load Pattern and Coordinate System get this placeholder text until a panel
                    // or wire supplies a real name.
                    pManager.AddTextParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.item);
                    Param_String clases = (Param_String)pManager[i];
                    clases.PersistentData.Append(new GH_String("This is a Test"));
                }

                if ("double" == types[i])
                {
                    // Distance and Load default to 0.0.
                    pManager.AddNumberParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.item);
                    Param_Number clases = (Param_Number)pManager[i];
                    clases.PersistentData.Append(new GH_Number(0.0));
                }

                if ("List<double>" == types[i])
                {
                    pManager.AddNumberParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.list);
                    Param_Number clases = (Param_Number)pManager[i];
                    clases.PersistentData.Append(new GH_Number(0.0));
                }

                if ("List<string>" == types[i])
                {
                    // Object Name is a list input so several frames can be handled in one solve;
                    // its default is a single empty name.
                    pManager.AddTextParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.list);
                    Param_String clases = (Param_String)pManager[i];
                    clases.PersistentData.Append(new GH_String(""));
                }
            }
        }

        /// <summary>
        /// Here you register all the output parameters for this component.
        /// Use methods on the pManager object to add outputs on the canvas.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The only output hands the same model on so downstream components can chain further
            // assignments.
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">
        /// The DA object is used to retrieve from inputs and store in outputs.
        /// </param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Both license checks return before any widget is added or the model is touched.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }

            if (MyCategoryIcon.typeLicense == "free")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }

            //This object stores the actual reference of the active grasshopper document, allow to manipulate Inputs
            Component = this;
            // The component and its document are kept in fields because the helper calls below
            // take both by ref.
            GrasshopperDocument = OnPingDocument();

            //Logic check to add Panels and set a default value if the sources counts is equal to 0
            if (Component.Params.Input[0].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
            // Each SourceCount == 0 check attaches a default widget only while the input is
            // unwired, so user connections are never replaced. The integer this input carries is
            // cast straight to SAFEv1.eUnits later, so whatever value a chosen entry yields must
            // be a member of that enum.
            if (Component.Params.Input[2].SourceCount == 0)
            {
                List<string> unitNames = new List<string>() { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                CapsulasDeAsistencia.ParamList(unitNames, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }
            // The panel text has to match an existing load pattern name, otherwise the pattern
            // check in the solve raises an error and nothing is assigned.
            if (Component.Params.Input[4].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("Dead", ref Component, ref GrasshopperDocument, 4); }
            // The integer picked here is passed unchanged to SetLoadPoint as the load type.
            if (Component.Params.Input[5].SourceCount == 0) { List<string> SourceVariable = new List<string>() { "Force", "Moment" }; CapsulasDeAsistencia.ParamList(SourceVariable, 1, 0, ref Component, ref GrasshopperDocument, 5); }
            // The six direction choices reach SetLoadPoint as a plain integer, without any
            // conversion in this code.
            if (Component.Params.Input[6].SourceCount == 0) { List<string> SourceVariable = new List<string>() { "Local 1 axis", "Local 2 axis", "Local 3 axis", "X direction", "Y direction", "Z direction" }; CapsulasDeAsistencia.ParamList(SourceVariable, 1, 5, ref Component, ref GrasshopperDocument, 6); }
            // With the relative-distance default of true set below, 0.5 places the load at the
            // middle of the frame; an absolute distance would instead be read in the present
            // units.
            if (Component.Params.Input[7].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0.5", ref Component, ref GrasshopperDocument, 7); }
            if (Component.Params.Input[8].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("10", ref Component, ref GrasshopperDocument, 8); }
            // Local is passed as the coordinate system name for the loads.
            if (Component.Params.Input[9].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("Local", ref Component, ref GrasshopperDocument, 9); }
            if (Component.Params.Input[10].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(true, ref Component, ref GrasshopperDocument, 10); }
            if (Component.Params.Input[11].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(true, ref Component, ref GrasshopperDocument, 11); }
            // The chosen integer is used both as SAFEv1.eItemType and in the loop tests: 0 checks
            // names against frames, 1 against groups, and 2 runs a single call.
            if (Component.Params.Input[12].SourceCount == 0) { List<string> SourceVariable = new List<string>() { "Object", "Group (NOT AVAILABLE)", "SelectedObjects" }; CapsulasDeAsistencia.ParamList(SourceVariable, 0, 0, ref Component, ref GrasshopperDocument, 12); }
            // Default widgets are attached above even without a model; the assignment itself only
            // runs in the else branch.
            if (Component.Params.Input[1].SourceCount == 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); }

            else
            {
                //Declaring variables
                bool ejecutar = false;
                // These starting values are placeholders that every successful GetData below
                // overwrites.
                GH_ObjectWrapper model = null;
                int unidades = -1;
                List<string> objectname = new List<string>();
                string loadpattern = "";
                int loadtype = -1;
                int direction = -1;
                double dist = -1.0;
                double val = -1.0;
                string csys = "";
                bool relative = false;
                bool replace = false;
                int itemType = -1;

                //Getting values from Grasshopper
                if (!DA.GetData(0, ref ejecutar)) { return; }
                // Each read returns on failure without a message, so a missing or unconvertible
                // input leaves the component silent and sets no output.
                if (!DA.GetData(1, ref model)) { return; }
                if (!DA.GetData(2, ref unidades)) { return; }
                // The names are read as a list; the loop below treats each one on its own.
                if (!DA.GetDataList(3, objectname)) { return; }
                if (!DA.GetData(4, ref loadpattern)) { return; }
                if (!DA.GetData(5, ref loadtype)) { return; }
                if (!DA.GetData(6, ref direction)) { return; }
                if (!DA.GetData(7, ref dist)) { return; }
                if (!DA.GetData(8, ref val)) { return; }
                if (!DA.GetData(9, ref csys)) { return; }
                if (!DA.GetData(10, ref relative)) { return; }
                if (!DA.GetData(11, ref replace)) { return; }
                if (!DA.GetData(12, ref itemType)) { return; }

                //Delcare the core variables
                if (ejecutar)
                {
                    // The wrapped value must be the SAFE model object passed from upstream, or
                    // this cast throws.
                    SAFEv1.cSapModel SapModel = (SAFEv1.cSapModel)model.Value;
                    // The input integer is cast directly, so it has to be a defined eItemType
                    // value.
                    SAFEv1.eItemType eItemType = (SAFEv1.eItemType)itemType;
                    SAFEv1.eUnits presentUnits = (SAFEv1.eUnits)unidades;
                    int ret = 0;

                    // Units are set before any load is written, so Load and an absolute Distance
                    // are read in these units; the return code is overwritten without being
                    // checked.
                    ret = SapModel.SetPresentUnits(presentUnits);

                    int NumberPatterns = 0;
                    int NumberFrames = 0;
                    int NumberGroups = 0;

                    string[] PatternNames = new string[0];
                    string[] GroupNames = new string[0];
                    string[] FrameNames = new string[0];

                    // The pattern, frame and group names are fetched once, before the loop, and
                    // every membership test below uses these arrays.
                    ret = SapModel.LoadPatterns.GetNameList(ref NumberPatterns, ref PatternNames);
                    ret = SapModel.FrameObj.GetNameList(ref NumberFrames, ref FrameNames);
                    ret = SapModel.GroupDef.GetNameList(ref NumberGroups, ref GroupNames);

                    // Array.IndexOf needs an exact, case-sensitive match; when the pattern is
                    // missing nothing is assigned, the view is not refreshed and no model is
                    // output.
                    if (Array.IndexOf(PatternNames, loadpattern) == -1)
                    { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Load pattern is not available on SAFE model"); }

                    else
                    {

                        // Each name is assigned on its own; with SelectedObjects the names are
                        // ignored and the call runs once.
                        for (int j = 0; j < objectname.Count && (itemType != 2 || j == 0); j++)
                        {
                            // Both lookups run for every name even though only one of them matters
                            // for the chosen item type.
                            int frameIndex = Array.IndexOf(FrameNames, objectname[j]);
                            int groupIndex = Array.IndexOf(GroupNames, objectname[j]);

                            // A missing name only warns and is skipped, so the loop continues; for
                            // example, with names B1 and X where only B1 exists, B1 gets its load
                            // and a single warning covers X. Item type 2 passes both tests and
                            // always reaches the call.
                            if (itemType == 0 & frameIndex == -1)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing values will be assigned");
                            }

                            else if (itemType == 1 & groupIndex == -1)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing group names will be assigned");
                            }

                            else
                            {
                                // Every name receives the same pattern, type, direction, distance,
                                // value, system and flags; only the name changes per call.
                                ret = SapModel.FrameObj.SetLoadPoint(objectname[j], loadpattern, loadtype, direction, dist, val, csys, relative, replace, eItemType);

                                // A nonzero return stops at once, so names processed earlier keep
                                // their loads, while the refresh and the output below are skipped.
                                if (ret != 0)
                                {
                                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                                    return;
                                }
                            }

                        }

                        // The view is refreshed once after all names, even when every name was
                        // skipped with a warning, and the model is output in that case too.
                        ret = SapModel.View.RefreshView(0, true);
                        DA.SetData(0, SapModel);
                    }
                }
            }
        }
    }
}
