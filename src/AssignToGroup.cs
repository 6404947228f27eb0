/*
 * Adds or removes SAFE point, frame or area objects in a named group through the cSapModel API,
 * then passes the same model on to its output. A solve first checks the EULA and licence flags,
 * then hands each unwired input to a helper along with the component and document. After that it
 * reads all seven inputs and, only when the run flag is true, picks one of six branches from the
 * object kind (input 3) and the selection mode (input 6). By-name branches check each name against
 * a list read from the model, while the SelectedObjects branches use the model's current selection
 * and ignore the name input.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Drawing;

using ControlRBU;
using SAFEv1;
using Herramientas;
using Grasshopper.Kernel.Parameters;

namespace GH_SAFE
{
    /// <summary>
    /// Grasshopper component that adds objects to, or removes them from, a named SAFE group. Object
    /// kind comes from input 3 and selection mode from input 6.
    /// </summary>
    public class AssignToGroup : GH_Component
    {
       /// <summary>
       /// Both fields are reset at the start of each solve and then passed by ref to the helper
       /// calls that handle unwired inputs.
       /// </summary>
       GH_Document GrasshopperDocument;
        IGH_Component Component;

        /// <summary>
        /// Initializes a new instance of the AssignToGroup class.
        /// </summary>
        public AssignToGroup()
          : base("Assign To Group", "ATG",
                 "Adds or removes point, frame or area objects to/from a specified group",
                 "CondorShell", " Assign")
        {
        }

        /// Returns el ID de mi componente
        public override Guid ComponentGuid => new Guid("655faf57-a769-4e9b-9154-d9b428852242");
        /// Imagen Icono
        protected override System.Drawing.Bitmap Icon => global::GH_SAFE.Properties.Resources.Assign_to_group;
        /// <summary>
        /// Septenary exposure puts the component in the seventh section of its tab in the
        /// Grasshopper ribbon.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each row holds name, nickname and description, and its position is the input index
            // SolveInstance reads: 0 run, 1 model, 2 names, 3 kind, 4 group, 5 remove, 6 mode.
            List<List<string>> parameters = new List<List<string>>()
            {
                new List<string>{Names.ATDG[0],Names.ATDG[1],"Execute the operation" },
                new List<string>{Names.ATDG[2],Names.ATDG[3],"CSI Safe model attached to Grasshopper" },
                new List<string>{Names.ATDG[4],Names.ATDG[5],"Name of point objects, frame objects, area objects or group name in SAFE that the group will be assigned" },
                new List<string>{Names.ATDG[6],Names.ATDG[7],"Choose between the point, frame or area object (0:Node, 1:Frame y 2:Area)" },
                new List<string>{Names.ATDG[8],Names.ATDG[9],"The name of an existing group to which the assignment is made" },
                new List<string>{Names.ATDG[10],Names.ATDG[11],
                    "(Optional) If this is True all elements defined on Object Name input parameter will be deleted from the group defined on Group Name input parameter" },
                new List<string>{Names.ATDG[12],Names.ATDG[13],
                    "0: If this item is Object, the assignment is made to the point, frame or area object specified by the Object Name input parameter."
                    +"1: If this item is Group, the assignment is made to all point, frame or area objects in the group specified by the Object Name input parameter."
                    +"2: If this item is SelectedObjects, assignment is made to all selected point, frame or area objects, and the Object Name input parameter is ignored" }
            };

            // Must stay parallel to the parameters list, same length and order, because a type
            // string that matches no branch below registers nothing and shifts every later input
            // index.
            List<string> types = new List<string>()
            {
                "bool","generic", "List<string>", "int", "string", "bool", "int"
            };

            // Parameters are added in order, so pManager[i] is the one just added and each cast
            // must match the Add call in the same branch.
            for (int i = 0; i < parameters.Count; i++)
            {
                if (types[i] == "bool")
                {
                    pManager.AddBooleanParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_Boolean param = (Param_Boolean)pManager[i];
                    // Both boolean inputs, run and remove, get a persistent value of true that
                    // applies when nothing is wired.
                    param.PersistentData.Append(new GH_Boolean(true));
                }
                else if (types[i] == "generic")
                {
                    pManager.AddGenericParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_GenericObject param = (Param_GenericObject)pManager[i];
                    // An empty wrapper is only a placeholder; SolveInstance decides whether a
                    // model is present by checking the source count rather than this value.
                    param.PersistentData.Append(new GH_ObjectWrapper());
                }
                else if (types[i] == "int")
                {
                    pManager.AddIntegerParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_Integer param = (Param_Integer)pManager[i];
                    // Integer inputs, kind and mode, default to 10 here, which matches no branch
                    // in SolveInstance, so an unwired value of 10 assigns nothing but still
                    // outputs the model.
                    param.PersistentData.Append(new GH_Integer(10));
                }
               
                else if (types[i] == "string")
                {

                    pManager.AddTextParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_String param = (Param_String)pManager[i];
                    param.PersistentData.Append(new GH_String("This is a Test"));
                }
                else if (types[i] == "double")
                {
                    pManager.AddNumberParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_Number param = (Param_Number)pManager[i];
                    param.PersistentData.Append(new GH_Number(0));
                }
                else if (types[i] == "List<double>")
                {
                    pManager.AddNumberParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.list);
                    Param_Number param = (Param_Number)pManager[i];
                    param.PersistentData.Append(new GH_Number(0));
                }
                else if (types[i] == "List<string>")
                {
                    // List access lets input 2 deliver every object or group name at once; the
                    // persistent default is one empty string.
                    pManager.AddTextParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.list);
                    Param_String param = (Param_String)pManager[i];
                    param.PersistentData.Append(new GH_String(""));
                }

            }
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Only output: the same cSapModel that was read from input 1, set after the
            // assignments finish.
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input
        /// parameters and to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Licensing gates run before anything else, so a blocked component neither creates
            // helper inputs nor touches the model.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            else if (MyCategoryIcon.typeLicense == "free")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }

            // The fields must be set before the helper calls, which take them by ref.
            Component = this;
            GrasshopperDocument = OnPingDocument();
            // Helpers run only for inputs with no source. The list order matters: position 0, 1 or
            // 2 becomes the integer tested later, so Node/Frame/Area map to T and
            // Object/Group/SelectedObjects map to IT.
            if (Component.Params.Input[0].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
            if (Component.Params.Input[3].SourceCount == 0) { List<string> objectKinds = new List<string>() { "Node", "Frame", "Area" }; Herramientas.CapsulasDeAsistencia.ParamList(objectKinds, 0, 0, ref Component, ref GrasshopperDocument, 3); }
            if (Component.Params.Input[4].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("Group1", ref Component, ref GrasshopperDocument, 4); }
            if (Component.Params.Input[5].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 5); }
            if (Component.Params.Input[6].SourceCount == 0)
            {List<string> itemTypeNames = new List<string>() { "Object", "Group", "SelectedObjects" };Herramientas.CapsulasDeAsistencia.ParamList(itemTypeNames, 0, 0, ref Component, ref GrasshopperDocument, 6);}


            // With no model wired the solve ends with only a warning; no input is read and no
            // output is set.
            if (Component.Params.Input[1].SourceCount == 0){AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");}
            else{

                bool E = false;
                // Each read returns early on failure, so any missing input leaves the output
                // empty.
                if (!DA.GetData(0, ref E)) { return; }

                GH_ObjectWrapper CSIModel_ = null;
                if (!DA.GetData(1, ref CSIModel_)) { return; }

                List<string> ON = new List<string>();
                // An empty name list makes GetDataList return false, which ends the solve even in
                // SelectedObjects mode, where the names are not used.
                if (!DA.GetDataList(2, ON)) { return; }


                int T = -1;
                if (!DA.GetData(3, ref T)) { return; }
                string GN = "";
                if (!DA.GetData(4, ref GN)) { return; }
                bool R = false;
                if (!DA.GetData(5, ref R)) { return; }
                int IT = -1;
                if (!DA.GetData(6, ref IT)) { return; }

                if (E)
                {
                    // The wrapped value is cast directly; anything other than a cSapModel would
                    // throw here.
                    cSapModel SapModel = (cSapModel)CSIModel_.Value;
                    // The mode integer is cast straight to eItemType and passed unchanged to every
                    // SetGroupAssign call below.
                    eItemType itemType = (eItemType)IT;
                    // Holds the API return code of the most recent call; the branches treat any
                    // non-zero value as failure.
                    int ret = 0;
                    // Modes 0 (Object) and 1 (Group) share the by-name branch of each kind.
                    if (T == 0 && IT != 2)
                    {
                        // Both are filled by reference by GetNameList, which replaces the empty
                        // array with the model's names.
                        int pNameCountRead = 0;
                        string[] pOldNmRead = new string[0];

                        // Fetches all existing point (or group) names so each input name can be
                        // checked before assignment.
                        ret = IT == 1 ? SapModel.GroupDef.GetNameList(ref pNameCountRead, ref pOldNmRead) : SapModel.PointObj.GetNameList(ref pNameCountRead, ref pOldNmRead);
                       
                        // Example: names {"1","9"} against a model list {"1","2"}: "1" is found,
                        // assigned and its result checked; "9" raises the warning, its
                        // SetGroupAssign result is not checked, and the loop continues.
                        for (int i = 0; i < ON.Count; i++)
                        {
                            // Array.IndexOf uses default string equality, so matching is exact and
                            // case-sensitive.
                            int index = Array.IndexOf(pOldNmRead, ON[i]);
                            if (index == -1)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                               "Some unique names in the inputs do not exist in SAFE Model. Only the existing names will be assigned");
                                // The call is still made for an unlisted name, and ret is
                                // overwritten on the next iteration without being inspected.
                                ret = SapModel.PointObj.SetGroupAssign(ON[i],GN, R, itemType);                                
                            }
                            else
                            {

                                ret = SapModel.PointObj.SetGroupAssign(ON[i], GN, R, itemType);
                                // The solve returns here without setting the output, but names
                                // already processed stay assigned in the model.
                                if (ret != 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                            }
                        }
                    }
                    else if (T == 0 && IT == 2) // Todos selccionados
                    {
                        // GetSelected fills the count, object types and names of everything
                        // currently selected in SAFE.
                        int pCountRead = 0;
                        int[] pObjTypeRead = new int[0];
                        string[] pObjNameRead = new string[0];

                        ret = SapModel.SelectObj.GetSelected(ref pCountRead, ref pObjTypeRead, ref pObjNameRead);

                        // Every selected name is passed to PointObj.SetGroupAssign, whatever type
                        // GetSelected reported for it in pObjTypeRead.
                        for (int i = 0; i < pCountRead; i++)
                        {
                            ret = SapModel.PointObj.SetGroupAssign(pObjNameRead[i], GN, R, itemType);
                            if (ret != 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                        }
                    }

                    // This is a plain if rather than else-if, but T can only equal one value, so
                    // at most one kind's branch runs.
                    if (T == 1 && IT != 2)
                    {
                        int pNameCountRead = 0;
                        string[] pOldNmRead = new string[0];

                        // Same check as the point branch, but the names come from FrameObj unless
                        // Group mode asks for group names.
                        ret = IT == 1 ? SapModel.GroupDef.GetNameList(ref pNameCountRead, ref pOldNmRead) : SapModel.FrameObj.GetNameList(ref pNameCountRead, ref pOldNmRead);

                        // Same per-name rules as the point loop: unlisted names warn and are not
                        // checked, listed names stop the solve on failure.
                        for (int i = 0; i < ON.Count; i++)
                        {
                            int index = Array.IndexOf(pOldNmRead, ON[i]);
                            if (index == -1)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                               "Some unique names in the inputs do not exist in SAFE Model. Only the existing names will be assigned");
                                ret = SapModel.FrameObj.SetGroupAssign(ON[i], GN, R, itemType);
                            }
                            else
                            {

                                ret = SapModel.FrameObj.SetGroupAssign(ON[i], GN, R, itemType);
                                if (ret != 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                            }

                        }
                    }
                    else if (T == 1 && IT == 2) // Todos selccionados
                    {
                        int pCountRead = 0;
                        int[] pObjTypeRead = new int[0];
                        string[] pObjNameRead = new string[0];

                        // The selection is read again from the model for this frame branch.
                        ret = SapModel.SelectObj.GetSelected(ref pCountRead, ref pObjTypeRead, ref pObjNameRead);

                        for (int i = 0; i < pCountRead; i++)
                        {
                            // Each selected name goes to FrameObj.SetGroupAssign, stopping at the
                            // first non-zero return.
                            ret = SapModel.FrameObj.SetGroupAssign(pObjNameRead[i], GN, R, itemType);
                            if (ret != 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                        }
                    }
                    // Each path stops at the first failed assignment, leaving earlier names already
                    // assigned.
                    if (T == 2 && IT != 2)
                    {
                        int pNameCountRead = 0;
                        string[] pOldNmRead = new string[0];

                        // Area branch: the name list comes from AreaObj, or from GroupDef when IT
                        // is 1.
                        ret = IT == 1 ? SapModel.GroupDef.GetNameList(ref pNameCountRead, ref pOldNmRead) : SapModel.AreaObj.GetNameList(ref pNameCountRead, ref pOldNmRead);
                        
                        for (int i = 0; i < ON.Count; i++)
                        {
                            int index = Array.IndexOf(pOldNmRead, ON[i]);
                          
                            if (index == -1)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,"Some unique names in the inputs do not exist in SAFE Model. Only the existing names will be assigned");

                                ret = SapModel.AreaObj.SetGroupAssign(ON[i], GN, R, itemType);
                            }
                            else
                            {

                                // Listed names are assigned and checked; a failure returns before
                                // the output is set.
                                ret = SapModel.AreaObj.SetGroupAssign(ON[i], GN, R, itemType);
                                if (ret != 0)
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                                    return;
                                }
                            }
                        }
                    }
                    else if (T == 2 && IT == 2) // Todos selccionados
                    {
                        int pCountRead = 0;
                        int[] pObjTypeRead = new int[0];
                        string[] pObjNameRead = new string[0];

                        // The area branch reads the current selection the same way.
                        ret = SapModel.SelectObj.GetSelected(ref pCountRead, ref pObjTypeRead, ref pObjNameRead);

                        for (int i = 0; i < pCountRead; i++)
                        {
                            // Each selected name is passed to AreaObj.SetGroupAssign.
                            ret = SapModel.AreaObj.SetGroupAssign(pObjNameRead[i], GN, R, itemType);
                            if (ret != 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                        }
                    }                    
                    // Reached only when the run flag is true and no branch returned early; a kind
                    // outside 0–2 runs no branch but still outputs the model.
                    DA.SetData(0, SapModel);
                }
            }
        }       
    }
}
