/*
 * Grasshopper component that asks a connected SAFE model for its currently selected objects and
 * outputs their names, once the EULA and license flags in MyCategoryIcon allow it.
 * RegisterInputParams builds an Execute boolean and a generic model input from parallel lists.
 * SolveInstance wires a default toggle when Execute is unconnected and stops with a warning when
 * no model is connected, then reads both inputs. The model input must carry the cSapModel output
 * by Attach to Instance or New Instance, because the wrapped value is cast directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using SAFEv1;
using Grasshopper.Kernel.Parameters;
using GH_SAFE.Properties;


namespace GH_SAFE
{
    public class GetNameSelectedElm : GH_Component
    {
        /// <summary>
        /// Refreshed on each solve so they can be passed by ref to the helper that wires a default
        /// toggle.
        /// </summary>
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        /// <summary>
        /// Initializes a new instance of the GetNameSelectedElm class.
        /// </summary>
        public GetNameSelectedElm()
          : base("Element Name", "NE", "Provides a list that includes the name of each selected object", "CondorShell", "  Select")
        {
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("57339e84-928a-49b8-a994-a0dde5be91f4"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Select_element_name;
            }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Each row holds name, nickname and description, and the loop pairs row i with
            // typeVar[i], so both lists must keep the same length and order.
            List<List<string>> inputList = new List<List<string>>{
                new List<string>{ "Execute", "E", "Execute the operation" },
                new List<string>{ "CSI Model", "CSI", "CSI Safe model attached to Grasshopper" }
        };
            List<string> typeVar = new List<string> { "bool", "generic" };

            for (int i = 0; i < inputList.Count; i++)
            {

                if ("bool" == typeVar[i])
                {
                    pManager.AddBooleanParameter(inputList[i][0], inputList[i][1], inputList[i][2], GH_ParamAccess.item);
                    Param_Boolean param = (Param_Boolean)pManager[i];
                    // A persistent true means that Execute, while unconnected, runs as soon as a
                    // model is wired.
                    param.PersistentData.Append(new GH_Boolean(true));
                }
                else if ("generic" == typeVar[i])
                {
                    pManager.AddGenericParameter(inputList[i][0], inputList[i][1], inputList[i][2], GH_ParamAccess.item);
                    Param_GenericObject param = (Param_GenericObject)pManager[i];
                    // An empty wrapper as default; SolveInstance returns before reading it
                    // whenever input 1 has no source.
                    param.PersistentData.Append(new GH_ObjectWrapper());
                }
            }
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Object Name", "ON", "List that includes the name of each selected object", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The EULA check comes first, then the free-license check; either one stops the solve
            // without reading any input.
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
                // Only when nothing feeds Execute are the component and document passed by ref to
                // Herramientas.CapsulasDeAsistencia.ParamBoolean, with false and input index 0.
                if (Component.Params.Input[0].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
                if (Component.Params.Input[1].SourceCount == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                    return;
                }
                //INGRESO DE COMPONENTE
                bool Execute = false;
                // GetData returns false on an empty or unconvertible input, and the solve then
                // ends with no output.
                if (!DA.GetData<bool>(0, ref Execute)) { return; }

                GH_ObjectWrapper CSIModel = null;
                if (!DA.GetData<GH_ObjectWrapper>(1, ref CSIModel)) { return; }

                ///SECUENCIA

                if (Execute)
                {
                    // An explicit cast, so any wrapped value other than a cSapModel throws here.
                    cSapModel GH_cSapModel = (cSapModel)CSIModel.Value;

                    int NumberItems = new int();
                    // The empty arrays are passed by ref and replaced by GetSelected, with
                    // ObjectType holding each object's type at the same index as its name.
                    int[] ObjectType = new int[0];
                    string[] ObjectName = new string[0];

                    int Ret = new int();
                    Ret = GH_cSapModel.SelectObj.GetSelected(ref NumberItems, ref ObjectType, ref ObjectName);

                    // The API returns 0 on success; any other code reports an error and leaves the
                    // output empty.
                    if (Ret != 0)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                    }
                    else DA.SetDataList(0, ObjectName);
                }
            }
            
        }
    }
}
