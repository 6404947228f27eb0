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
    /// Grasshopper component that sets end releases and partial-fixity springs at both ends of
    /// frame objects in an attached SAFE model.
    /// </summary>
    public class AssignFrameReleases : GH_Component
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
        /// Initializes a new instance of the AssignFrameReleases class.
        /// </summary>
        public AssignFrameReleases()
          : base("Assign Frame Release/Partial Fixity", "AFRPF",
              "Assigns end release and partial fixity assignments to frame objects",
              "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved definitions find this component by this GUID; it must never change.
            get { return new Guid("89ac5fa2-08da-4130-95a0-8356d4c011c3"); }
        }

        /// <summary>
        /// The Exposure property controls where in the panel a component icon 
        /// will appear. There are seven possible locations (primary to septenary), 
        /// each of which can be combined with the GH_Exposure.obscure flag, which 
        /// ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Icon assigned to your component
        /// </summary>
        protected override Bitmap Icon => Properties.Resources.Assign_frame_release_partial_fixity;

        /// <summary>
        /// Here you register all the input parameters for this component. 
        /// Use methods on the pManager object to add inputs on the canvas.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List order sets each input's index, and SolveInstance reads the inputs by those
            // indices.
            List<List<string>> tooltips = new List<List<string>>
            {
                new List<string>{ "Execute", "E", "Execute the operation" },
                new List<string>{ "CSI Model", "CSI", "CSI Safe model attached to Grasshopper" },
                new List<string> { "Units", "U", "Units used to draw the geometry" },
                new List<string> { "Object Name", "ON", "Name of frame objects or group name in SAFE that the partial release/fixity will be assigned" },
                new List<string> { "Releases at i end", "R-i", "List booleans that for frame releases at i end" },
                new List<string> { "Frame Partial Fixity Spring at i end", "FPFS-i", "List of six values indicating the i end partial fixity springs for the frame object" },
                new List<string> { "Releases at j end", "R-j", "List booleans that for frame releases at j end" },
                new List<string> { "Frame Partial Fixity Spring at j end", "FPFS - j", "List of six values indicating the j end partial fixity springs for the frame object" },
                new List<string> { "Item Type", "IT", "If this item is Object, the assignment is made to the frame object specified by the Object Name input parameter. If this item is Group, the assignment is made to all frame objects in the group specified by the Object Name input parameter. If this item is SelectedObjects, assignment is made to all selected frame objects, and the Object Name input parameter is ignored" },
            };
            // One entry per tooltip entry, in the same order; the List<bool> branch exists only in
            // this component.
            List<string> types = new List<string>() { "bool", "generic", "int", "List<string>", "List<bool>", "List<double>", "List<bool>", "List<double>", "int" };

            for (int i = 0; i < tooltips.Count; i++)
            {
                if ("bool" == types[i])
                {
                    pManager.AddBooleanParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.item);
                    Param_Boolean clases = (Param_Boolean)pManager[i];
                    clases.PersistentData.Append(new GH_Boolean(true));
                }

                if ("generic" == types[i])
                {
                    pManager.AddGenericParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.item);
                    Param_GenericObject clases = (Param_GenericObject)pManager[i];
                    clases.PersistentData.Append(new GH_ObjectWrapper());
                }

                if ("int" == types[i])
                {
                    pManager.AddIntegerParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.item);
                    Param_Integer clases = (Param_Integer)pManager[i];
                    clases.PersistentData.Append(new GH_Integer(10));
                }

                if ("string" == types[i])
                {
                    pManager.AddTextParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.item);
                    Param_String clases = (Param_String)pManager[i];
                    clases.PersistentData.Append(new GH_String("This is a Test"));
                }

                if ("double" == types[i])
                {
                    pManager.AddNumberParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.item);
                    Param_Number clases = (Param_Number)pManager[i];
                    clases.PersistentData.Append(new GH_Number(0.0));
                }

                if ("List<double>" == types[i])
                {
                    pManager.AddNumberParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.list);
                    Param_Number clases = (Param_Number)pManager[i];
                    // Six zero springs, one per degree of freedom, while the input is unwired.
                    for (int k = 0; k < 6; k++) clases.PersistentData.Append(new GH_Number(0.0));
                }

                if ("List<string>" == types[i])
                {
                    pManager.AddTextParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.list);
                    Param_String clases = (Param_String)pManager[i];
                    clases.PersistentData.Append(new GH_String(""));
                }

                if ("List<bool>" == types[i])
                {
                    pManager.AddBooleanParameter(tooltips[i][0], tooltips[i][1], tooltips[i][2], GH_ParamAccess.list);
                    Param_Boolean clases = (Param_Boolean)pManager[i];
                    // An unwired release input releases none of the six degrees of freedom; all
                    // of them released at both ends would leave the frame unstable.
                    for (int k = 0; k < 6; k++) clases.PersistentData.Append(new GH_Boolean(false));
                }
            }
        }

        /// <summary>
        /// Here you register all the output parameters for this component.
        /// Use methods on the pManager object to add outputs on the canvas.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Frame Names", "FN", "Frame Names", GH_ParamAccess.item);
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
            // Kept in a field because the helper calls take the document by ref.
            GrasshopperDocument = OnPingDocument();

            //Logic check to add Panels and set a default value if the sources counts is equal to 0
            if (Component.Params.Input[0].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
            // The list is cast straight to SAFEv1.eUnits, so names must stay in enum order
            // starting at 1.
            if (Component.Params.Input[2].SourceCount == 0)
            {
                List<string> unitNames = new List<string>() { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                CapsulasDeAsistencia.ParamList(unitNames, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }
            // Item type 0 is Object and 1 is Group, which the missing-name checks below rely on.
            if (Component.Params.Input[8].SourceCount == 0) { List<string> SourceVariable = new List<string>() { "Object", "Group", "SelectedObjects" }; CapsulasDeAsistencia.ParamList(SourceVariable, 0, 0, ref Component, ref GrasshopperDocument, 8); }
            // Ends the solve before any input is read when no model is wired.
            if (Component.Params.Input[1].SourceCount == 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); }

            else
            {
                //Declaring variables
                bool ejecutar = false;
                GH_ObjectWrapper model = null;
                int unidades = -1;
                List<string> objectname = new List<string>();
                List<bool> releasesi = new List<bool>();
                List<double> frampfi = new List<double>();
                List<bool> releasesj = new List<bool>();
                List<double> frampfj = new List<double>();
                int itemType = -1;

                //Getting values from Grasshopper
                if (!DA.GetData(0, ref ejecutar)) { return; }
                if (!DA.GetData(1, ref model)) { return; }
                if (!DA.GetData(2, ref unidades)) { return; }
                if (!DA.GetDataList(3, objectname)) { return; }
                if (!DA.GetDataList(4, releasesi)) { return; }
                if (!DA.GetDataList(5, frampfi)) { return; }
                if (!DA.GetDataList(6, releasesj)) { return; }
                if (!DA.GetDataList(7, frampfj)) { return; }
                if (!DA.GetData(8, ref itemType)) { return; }

                //Delcare the core variables
                if (ejecutar)
                {
                    // A wrapper that holds no cSapModel throws an invalid cast here.
                    SAFEv1.cSapModel SapModel = (SAFEv1.cSapModel)model.Value;
                    SAFEv1.eItemType eItemType = (SAFEv1.eItemType)itemType;
                    int ret = 0;

                    // Spring stiffnesses are read in these present units, so this call must come
                    // before SetReleases.
                    ret = SapModel.SetPresentUnits((SAFEv1.eUnits)unidades);

                    int NumberFrames = 0;
                    int NumberGroups = 0;

                    string[] FrameNames = new string[0];
                    string[] GroupNames = new string[0];

                    ret = SapModel.FrameObj.GetNameList(ref NumberFrames, ref FrameNames);
                    ret = SapModel.GroupDef.GetNameList(ref NumberGroups, ref GroupNames);

                    // Arrays are built once and passed by ref to each call, so a value the API
                    // writes back on one call carries into the next name.
                    bool[] ReleasesIn = releasesi.ToArray();
                    bool[] ReleasesJn = releasesj.ToArray();
                    double[] FramePfi = frampfi.ToArray();
                    double[] FramePfj = frampfj.ToArray();

                    // The same release and spring arrays go to every name; no per-frame values are
                    // supported.
                    for (int j = 0; j < objectname.Count; j++)
                    {
                        int frameIndex = Array.IndexOf(FrameNames, objectname[j]);
                        int groupIndex = Array.IndexOf(GroupNames, objectname[j]);

                        // A missing name is skipped after the warning, and the loop goes on.
                        if (itemType == 0 & frameIndex == -1)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing values will be assigned");
                        }

                        else if (itemType == 1 & groupIndex == -1)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing groups will be assigned");
                        }

                        else
                        {
                            // Reached for existing names and for SelectedObjects, where the API
                            // ignores the name.
                            ret = SapModel.FrameObj.SetReleases(objectname[j], ref ReleasesIn, ref ReleasesJn, ref FramePfi, ref FramePfj, eItemType);

                            // A nonzero code ends the solve; frames already changed stay changed
                            // and no output is set.
                            if (ret != 0)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                                return;
                            }
                        }

                    }

                    // Outputs are set only when every call returned 0, so downstream work runs on
                    // a fully assigned model.
                    ret = SapModel.View.RefreshView(0, true);
                    // Declared as an item output, so Grasshopper spreads this list over several
                    // iterations rather than one list.
                    DA.SetDataList(0, objectname);
                    DA.SetData(1, SapModel);
                }
            }
        }
    }
}
